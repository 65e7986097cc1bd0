/*
 * Two volume targets; Music is the first member and so the default.
 */
using UnityEngine;

namespace Evolution.IndianHunter.GUI.Behaviours
{
	public enum VolumeTarget
	{
		Music,
		Effects
	}

}
