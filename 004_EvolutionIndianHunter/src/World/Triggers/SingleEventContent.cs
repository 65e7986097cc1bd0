/*
 * Content choices for single events; Misc is first and so the default.
 */
using UnityEngine;

namespace Evolution.IndianHunter.World.Triggers
{
	public enum SingleEventContent
	{
		Misc,
		Level_04_Song
	}
}
