/*
 * Names four kinds of AI work: go to, rotate, shoot, animate.
 */
using UnityEngine;
using Lanvovio;

namespace Evolution.Components.Character.Quests
{
	public enum AIWorkType
	{
		AI_GOTO,
		AI_ROTATE_TO,
		AI_SHOOT,
		AI_PLAY_ANIMATION
	}
}
