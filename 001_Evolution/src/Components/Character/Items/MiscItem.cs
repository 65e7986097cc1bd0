using System;

namespace Evolution.Components.Character.Items
{
	/// <summary>
	/// Any other item: things to collect, learn box entries, build parts.
	/// </summary>
	[Serializable]
	public class MiscItem : ItemInfo
	{
		public MiscItem(uint id) : base(id)
		{
			UsageType = UsageType.Misc;
		}
	}
}
