/*
 * Every LateUpdate combines the character's movement noise with the noise modifiers added that
 * frame using a logarithmic, decibel-style sum. It scales the result by the averaged damping,
 * smooths it into Noise, and broadcasts it on the noise action channel and through NoiseChanged.
 * Modifiers must be added again every frame because the set is cleared after use. For the player
 * character, movement noise is lowered by purchased upgrades, which are re-checked after each
 * successful purchase; it is also scaled by the chosen difficulty. A static factory provides a tag
 * filter that matches noise values at or above a threshold.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Evolution.Components.Character.Quests;
using Evolution.Components.Character.Quests.Conditions;
using Evolution.IAP;
using Evolution.IndianHunter.Character.Player;
using Evolution.IndianHunter.Types;
using Evolution.Quests; 
using Evolution.Common;

namespace Evolution.IndianHunter.Character
{
	/// <summary>
	/// The <see cref="NoiseSystem"/> sums up several noises into a total noise.
	/// </summary>
	public sealed class NoiseSystem : MonoBehaviour
	{
		#region Editor
		public float MovementNoise = 20;
		#endregion
		
		#region Variables
		/// <summary>
		/// Being a HashSet, the same modifier instance added twice in one frame counts once.
		/// </summary>
		private HashSet<INoiseModifier> _Modifiers = new HashSet<INoiseModifier>();
		private float _CurrentNoiseSpeed = 0;
		private bool _HasIAPSneakAbility = false;
		private bool _HasIAPSteppingOnItemReduction = false;
		
        private CharacterBase _Character;
		#endregion
		
		#region Events
		private System.Action<NoiseSystem, float> _NoiseChanged;
		public event System.Action<NoiseSystem, float> NoiseChanged
		{
			add
			{
				_NoiseChanged += value;
			}
			remove
			{
				_NoiseChanged -= value;
			}
		}
		#endregion
		
		/// <summary>
		/// Gets the noise level.
		/// </summary>
		/// <value>
		/// The noise level.
		/// </value>
		public float Noise { get; private set; }
		
		#region Unity Events
		private void Awake()
		{
			_Character = GetComponent<CharacterBase>();
			_HasIAPSneakAbility = _IsPlayerCharacterAndSneakAbilityAvailable();
			_HasIAPSteppingOnItemReduction = _IsPlayerCharacterAndStepOnItemAbilityAvailable();
			
			IAPManager.Instance.ProductSuccessfullyPurchased += HandleIAPManagerInstanceProductSuccessfullyPurchased;
		}
		
		private void LateUpdate()
		{
			// Damping starts at 1 and each modifier's damping is added before dividing by the
			// count, so the 1 is in the sum but not in the divisor. One modifier with damping 0.5
			// gives (1 + 0.5) / 1 = 1.5; with none the factor stays 1.
			float damping = 1;
            int count = 0;
			foreach (var item in _Modifiers)
			{
				var modifier = item;
				if (modifier.Damping != null) 
				{
					damping += modifier.Damping.Value;
					count++;
				}
			}
			if (count > 0)
				damping /= count;

			// Sum up all noise modifiers
			double noise = Math.Pow(10, _Character.MovementSpeed * _GetEffectiveMovementNoise() / 10);
			foreach (var item in _Modifiers)
			{
				var modifier = item;
				if (modifier.AbsoluteValue != null) 
				{
                    noise += Math.Pow(10, modifier.AbsoluteValue.Value / 10);
				}
			}
			noise = 10 * Math.Log10(noise) * damping;
			
			// reset all modifiers. The must be reapplied every frame
			_Modifiers.Clear();

            // Both branches use the same one-second smooth time; _CurrentNoiseSpeed carries the
            // smoothing velocity across frames.
            if (Noise > noise)
                Noise = Mathf.SmoothDamp(Noise, (float)noise, ref _CurrentNoiseSpeed, 1f);
            else
    			Noise = Mathf.SmoothDamp(Noise, (float)noise, ref _CurrentNoiseSpeed, 1);
			
			var data = new ActionData(_Character, "CURRENT", ActionState.Updated, Noise);
			data.Send(ActionChannels.NOISE);

			var handler = _NoiseChanged;
			if (handler != null)
			{
				handler(this, Noise);
			}	
		}
		#endregion
		
		/// <summary>
		/// Adds a modifier to the noise level of the character.
		/// </summary>
		/// <param name="modifier"></param>
		public void AddModifier(INoiseModifier modifier)
		{
			_Modifiers.Add(modifier);
		}
		
		private float _GetEffectiveMovementNoise()
		{
			var movementNoise = this.MovementNoise;
			var multiplier = 1.0f;
			
			// Every IAP ability that reduces sound gives a 20% reduction
			if (_HasIAPSneakAbility)
			{
				multiplier -= 0.2f;
			}
			
			if (_HasIAPSteppingOnItemReduction)
			{
				multiplier -= 0.2f;
			}

			movementNoise *= multiplier;
			
			movementNoise *= Difficulty.Chosen.MovementNoise;
			
			return movementNoise;
		}
		
		private bool _IsPlayerCharacterAndSneakAbilityAvailable()
		{
			var result = false;
			
			if (GetComponent<PlayerCharacter>())
			{
				result = StateManager.IsUpgradeAvailable(IAPIdentifier.UpgradeIndianSneakAbility);
			}
			
			return result;
		}

		private bool _IsPlayerCharacterAndStepOnItemAbilityAvailable()
		{
			var result = false;
			
			if (GetComponent<PlayerCharacter>())
			{
				result = StateManager.IsUpgradeAvailable(IAPIdentifier.UpgradeToNoiseReductionWhenSteppingOnItems);
			}
			
			return result;
		}
		
		/// <summary>
		/// Any successful purchase re-reads both upgrade flags, whichever product was bought.
		/// </summary>
		private void HandleIAPManagerInstanceProductSuccessfullyPurchased(IAPIdentifier productIdentifier, int quantity)
		{
			_HasIAPSneakAbility = _IsPlayerCharacterAndSneakAbilityAvailable();
			_HasIAPSteppingOnItemReduction = _IsPlayerCharacterAndStepOnItemAbilityAvailable();
		}

		public static ITagFilter NoiseLevelFilter(float noiseLevel)
		{
			return new NoiseLevelFilterImp(noiseLevel);
		}
		
		#region local types
		private class NoiseLevelFilterImp : ITagFilter
		{
			private float _NoiseLevel;

			public NoiseLevelFilterImp(float noiseLevel)
			{
				_NoiseLevel = noiseLevel;
			}

			/// <summary>
			/// Tags that are not boxed floats never match; a float matches when it is at least the
			/// threshold.
			/// </summary>
			bool ITagFilter.IsMatching(object tag, QuestContext context)
			{
				if (tag is float)
				{
					return ((float)tag) >= _NoiseLevel;
				}
				else return false;
			}
		}
		#endregion
	}
}
