using Evolution;
using System;
using UnityEngine;

namespace Evolution.IndianHunter.World.Items
{
	/// <summary>
	/// A script attached to gameobjects to react on IAP-Unlocking actions sent via the GAMEOBJECTS actionChannel - specify ActionName in the property.
	/// </summary>		
	[AddComponentMenu("! EVO !/Items/GameObject Action-Receiver")]
	public class GameObjectActionReceiver : MonoBehaviour
	{
		public string ActionName;
		private Collider   _Collider = null;
		private Renderer   _Renderer = null;
		private InfoItem   _InfoItem = null;
		

		/// <summary>
		/// Objects start hidden from the info system until a Started action for ActionName arrives.
		/// </summary>
		private void Awake()
		{
			_Collider = GetComponent<Collider>();
			_Renderer = GetComponent<Renderer>();
			// Throws if the GAMEOBJECTS channel is not registered before this Awake.
			EvoApplication.ActionChannels["GAMEOBJECTS"].Add(HandleActionData);
			_InfoItem = GetComponent<InfoItem>();
			if(_InfoItem != null)
			{
				_InfoItem.Active = false;	
			}
		}
		
		/// <summary>
		/// Unsubscribes so the channel does not call into a destroyed object.
		/// </summary>
		private void OnDestroy()
		{
			EvoApplication.ActionChannels["GAMEOBJECTS"].Remove(HandleActionData);
			_InfoItem = null;
		}
		
		
		private void HandleActionData(ActionData data)
		{
			// Started shows and enables the object; Stopped hides it; other states are ignored.
			if(data.Name == ActionName){
				if(data.State == ActionState.Started){
					if(_Renderer != null){
						_Renderer.enabled = true;
					}
					if(_Collider != null){
						_Collider.enabled = true;
					}
					if(_InfoItem != null)
					{
						_InfoItem.Active = true;	
					}
				}else if(data.State == ActionState.Stopped){
					if(_Renderer != null){
						_Renderer.enabled = false;
					}
					if(_Collider != null){
						_Collider.enabled = false;
					}
					if(_InfoItem != null)
					{
						_InfoItem.Active = false;	
					}
				}
			}
		}
	}
}
