using System;
using UnityEngine;
using Lanvovio;

namespace Evolution.Components.Character
{
	/// <summary>
	/// The UsageType is to identify components needed to construct a Character.
	/// </summary>
	[Flags]
	public enum UsageType
	{
		/// <summary>
		/// Zero, so this is the default of an uninitialised UsageType.
		/// </summary>
		None = 0x00,
		Misc = 0x01,
		Weapon = 0x02,
		Ability = 0x08,
		Exploration = 0x04
	}
}
