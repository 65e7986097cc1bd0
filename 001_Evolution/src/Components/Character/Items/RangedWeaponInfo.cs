using System;
using UnityEngine;

namespace Evolution.Components.Character.Items
{
	/// <summary>
	/// A thrown or shot weapon with the animation of its throw.
	/// </summary>
	[Serializable]
	public class RangedWeaponInfo : WeaponInfo
	{
		public string Animation { get; set; }
		public float AnimationFactor { get; set; }
		public float AnimationOffset { get; set; }
		public Vector3 lookAt { get; set; }

		public RangedWeaponInfo(uint id, WeaponClassification classification) : base(id, classification)
		{
		}
	}
}
