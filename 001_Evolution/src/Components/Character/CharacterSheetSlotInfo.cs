using System;

namespace Evolution.Components.Character
{
	/// <summary>
	/// A named slot of a character sheet, fixed to a bone (TransformName), taking attachable items
	/// whose usage shares a flag with SlotUsage.
	/// </summary>
	[Serializable]
	public class CharacterSheetSlotInfo : ComponentInfo
	{
		public string TransformName { get; set; }

		public UsageType SlotUsage { get; set; }

		public CharacterSheetSlotInfo(uint id) : base(id)
		{
		}

		public virtual bool IsAssignable(ItemInfo item)
		{
			return item.IsAttachable && (SlotUsage & item.UsageType) != UsageType.None;
		}
	}
}
