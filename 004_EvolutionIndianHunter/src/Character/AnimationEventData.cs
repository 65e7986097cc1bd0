/*
 * Records which character's animation an event belongs to and at what time, with a field-by-field
 * equality check.
 */
using UnityEngine;

namespace Evolution.IndianHunter.Character
{
	public class AnimationEventData
	{
		public string CharacterName = "";
		public string AnimName = "";
		public float Time = 0f;

		public AnimationEventData(string characterName, string animName, float time)
		{

			this.CharacterName = characterName;
			this.AnimName = animName;
			this.Time = time;
		}

		public bool IsTheSame(AnimationEventData other)
		{
			// Time is compared exactly as a float.
			return other.AnimName == this.AnimName && other.CharacterName == this.CharacterName && other.Time == this.Time;
		}
	}

	
}
