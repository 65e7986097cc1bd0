using System;

namespace Evolution.Components.Character.Items
{
	/// <summary>
	/// An attachable weapon item of a kind (Classification).
	/// </summary>
	[Serializable]
	public class WeaponInfo : ItemInfo
	{
		/// <summary>
		/// Arrows are shot with the bow, so an arrow weapon is classified Bow.
		/// </summary>
		public enum WeaponClassification
		{
			Spear, Bow, Tomahawk, Ring
		}

		public WeaponClassification Classification { get; private set; }

		public WeaponInfo(uint id, WeaponClassification classification) : base(id)
		{
			Classification = classification;
			UsageType = UsageType.Weapon;
			IsAttachable = true;
		}

		protected WeaponInfo()
		{
		}
	}
}
