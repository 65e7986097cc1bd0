using System;
using UnityEngine;

namespace Evolution.Components.Character.Quests
{
	/// <summary>
	/// Plays the named animation once through with the given wrap mode; IsIdle marks it as the new idle.
	/// </summary>
	[Serializable]
	public class AI_PLAY_ANIMATION : AIWork
	{
		public override AIWorkType Type { get { return AIWorkType.AI_PLAY_ANIMATION; } }
		public string AnimationName { get; private set; }
		public WrapMode AnimationWrapMode { get; private set; }
		public bool IsIdle { get; private set; }

		public AI_PLAY_ANIMATION(string animationName, WrapMode animationWrapMode, bool isIdle = false)
		{
			AnimationName = animationName;
			AnimationWrapMode = animationWrapMode;
			IsIdle = isIdle;
		}
	}
}
