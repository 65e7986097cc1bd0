using System;
using System.Collections.Generic;

namespace Evolution.Components.Character
{
	/// <summary>
	/// The slots a character sheet is made of.
	/// </summary>
	[Serializable]
	public class CharacterSheetInfo : ComponentInfo
	{
		public IList<CharacterSheetSlotInfo> Slots { get; private set; }

		public int SlotCount { get { return Slots.Count; } }

		public CharacterSheetInfo(uint id, IEnumerable<CharacterSheetSlotInfo> slots) : base(id)
		{
			Slots = new List<CharacterSheetSlotInfo>(slots);
		}
	}
}
