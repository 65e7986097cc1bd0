using System.Collections.Generic;
using UnityEngine;
using Evolution.IndianHunter;

namespace Evolution.IndianHunter.World.Weapons
{
	/// <summary>
	/// A Weapon trigger switch. This script is added into the a childobject when 
	/// thrown by Player3k. 
	/// </summary>
	internal class WeaponNPCColliderOnOffSwitcher : MonoBehaviour
	{

		private NPCBaseWithBodyParts _NPCWithBodyPartsInTrigger;
		private CharacterController _CharControllerInTrigger;
		private List<NPCBaseWithBodyParts> _TriggeredNPCs = new List<NPCBaseWithBodyParts>();
		private List<CharacterController> _TriggeredCharControllers = new List<CharacterController>();
		private bool _init = false;
		

		private void OnTriggerEnter(Collider other)
		{
			Debug.Log("WeaponNPCColliderOnOffSwitcher::OnTriggerEnter>> "+other.name+" entered the triggerzone");
			CheckHitObject(other);
		}
		
		/// <summary>
		/// NPCs entering the weapon's zone get body-part colliders so the hit lands on a part.
		/// </summary>
		private void CheckHitObject(Collider other){
			_NPCWithBodyPartsInTrigger = other.gameObject.GetComponent<NPCBaseWithBodyParts>();
			if(_NPCWithBodyPartsInTrigger != null) {
				Debug.Log("WeaponNPCColliderOnOffSwitcher::CheckHitObject>> "+other.name+" is a NPC with BodyParts");
				
				//turn off the characterController collider
				_CharControllerInTrigger = other.gameObject.GetComponent<CharacterController>();
				// Assumes every NPC with body parts also has a CharacterController; otherwise this
				// throws.
				_CharControllerInTrigger.detectCollisions = false;
				//turn on the NPCBaseWithBodyParts colliders
				_NPCWithBodyPartsInTrigger.TurnOnColliders(true);
				// An NPC entering twice is added twice; reset handles both entries without harm.
				_TriggeredNPCs.Add(_NPCWithBodyPartsInTrigger);
				_TriggeredCharControllers.Add(_CharControllerInTrigger);
			}			
		}
		
		/// <summary>
		/// Sets Colliders back to default and destroys WeaponNPCColliderOnOffSwitcher with all childcollider components
		/// </summary>
		public void ResetAndDestroy(){
			Debug.Log ("WeaponNPCColliderOnOffSwitcher::ResetAndDestroy>> got called");
			foreach (NPCBaseWithBodyParts _TriggeredNPC in _TriggeredNPCs) {
				//turn off the NPCBaseWithBodyParts colliders
				Debug.Log ("WeaponNPCColliderOnOffSwitcher::ResetAndDestroy>> switch hitcolliders off for"+_TriggeredNPC.gameObject.name);
				_TriggeredNPC.TurnOnColliders(false);
			}
			foreach (CharacterController _TriggeredCharController in _TriggeredCharControllers) {
				Debug.Log ("WeaponNPCColliderOnOffSwitcher::ResetAndDestroy>> switch detectCollisoin on for"+_TriggeredCharController.gameObject.name);
				_TriggeredCharController.detectCollisions = true;
			}
			
			// Removes the whole child object, including its trigger collider.
			Destroy(this.gameObject);
		}
	}
}
