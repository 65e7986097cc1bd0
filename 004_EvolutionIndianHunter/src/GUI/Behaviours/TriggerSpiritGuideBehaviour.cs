/*
 * Drives the spirit-guide button: a click asks the scene's spirit animal to guide, and its success
 * callback starts a cooldown coroutine that disables the button and counts the remaining time down
 * on the ProgressButton. Active is the one switch that keeps _onCoolDown and the button's own
 * Active flag in step. A level load sets _cooldownRunning to false to end a running cooldown
 * early, and the coroutine sets it back to true when it finishes.
 */
using System;

using System.Collections;

using UnityEngine;

using Lanvovio;
using Lanvovio.Mobile;

using Evolution.IndianHunter.Character.NPC;
using Evolution.IndianHunter.Character.Player;
using Evolution.IndianHunter.GUI.Controls;
using Evolution.IndianHunter.Types;

namespace Evolution.IndianHunter.GUI.Behaviours
{
	public class TriggerSpiritGuideBehaviour : BehaviourGenericBase<IHButton>
	{
		private const float ShortCooldown = 1f;
		private readonly float LongCooldown = 3f; 
		private bool _cooldownRunning = true;
		
		private bool _active;
		
		public bool Active
		{
			get
			{
				return _active;
			}
			set
			{
				_active = value;
				
				if(value)
				{
					_onCoolDown = false;
					_targetButton.Active = true;
				}
				else
				{
					_onCoolDown = true;
					_targetButton.Active = false;
				}
			}
		}
		
		public TriggerSpiritGuideBehaviour ()
		{
			// A successful guide costs 15 seconds with the spirit-animal upgrade and 45 without;
			// the value is fixed when the behaviour is constructed.
			LongCooldown = StateManager.IsUpgradeAvailable( IAPIdentifier.UpgradeSpiritAnimal) ? 15f : 45f; 
		}
		
		protected override void Deinitialize (IHButton target)
		{
			target.Click -= this.HandleTargetClicked;
			
			StateManager.LevelLoaded -= this.HandleLevelLoaded;
		}

		protected override void Initialize (IHButton target)
		{
			StateManager.LevelLoaded += this.HandleLevelLoaded;
			
			target.Click += this.HandleTargetClicked;
			
			// This must come before Active = true, because the Active setter writes to
			// _targetButton; a target that is not a ProgressButton throws on this cast.
			_targetButton = (ProgressButton)target;
			
			Active = true;
			Debug.Log("Initialising dis");
		}

		private void HandleLevelLoaded (Level obj)
		{
			// Cuts a running cooldown short on level load; the coroutine then re-enables the
			// button without the feedback sound. Without one, the next cooldown runs in full.
			if (_onCoolDown)
				_cooldownRunning = false;
		}

		private void HandleTargetClicked ()
		{
			Debug.Log("Got Here");
			if(!_onCoolDown)
			{
				// The animal is looked up and subscribed once, on the first click outside a
				// cooldown, and reused afterwards.
				if(_animal == null)
				{
					GameObject spiritAnimalObject = GameObject.Find ("SpiritAnimal(Clone)");	
				
					_animal = spiritAnimalObject.GetComponent<SpiritAnimalBehaviour>();
					
					_animal.HandleGuideSuccessfull += new Action<bool>(this.HandleGuided);
				}
				Debug.Log("And Here");
				
				_animal.Guide();
			}
			else 
			{
				Debug.Log("Playing Inactive Sound");
				StateManager.CurrentPlayerCharacter.PlayFeedbackSound(PlayerCharacter.FeedbackSound.ButtonInactive_1);			
			}
		}

		private void HandleGuided (bool hasGuidedSucessfully)
		{
			Debug.Log("Has Guided Sucess.. " + hasGuidedSucessfully);
			TouchManager.Instance.StartCoroutine(hasGuidedSucessfully ? this.StartCoolDown(LongCooldown) : this.StartCoolDown(ShortCooldown));
		}
		
		private bool _onCoolDown;
		private float _startTime;
		private SpiritAnimalBehaviour _animal;
		private ProgressButton _targetButton;
		
		private IEnumerator StartCoolDown(float cooldown)
		{
			this.Active = false;
			
			_targetButton.Cooldown = cooldown;
			
			_startTime = Time.time;
			
			
			// Example: with a cooldown of 15 and 4 s elapsed, Cooldown becomes 11; the loop also
			// stops as soon as a level load clears _cooldownRunning.
			while ((Time.time - _startTime) < cooldown && _cooldownRunning) 
			{
				_targetButton.Cooldown = cooldown - (Time.time - _startTime);
				yield return new WaitForSeconds(0.01f);
			}
			
			this.Active = true;
			
			if(_cooldownRunning)
			StateManager.CurrentPlayerCharacter.PlayFeedbackSound(PlayerCharacter.FeedbackSound.ButtonActive);	
			
			_cooldownRunning = true;
		}

		private void ResetButton ()
		{
			this._cooldownRunning = false;
		}
	}
}
