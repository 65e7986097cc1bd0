/*
 * Holds one character-sheet slot: its fixed slot description and the item placed in it. Only items
 * that the description accepts can be assigned, and subscribers are notified through Changed after
 * each actual change of item.
 */
using System;
using Evolution.Components.Character;

namespace Evolution
{
    public class CharacterSheetSlot
    {
        private CharacterSheetSlotChanged _Changed;
        public event CharacterSheetSlotChanged Changed
        {
            add { _Changed += value; }
            remove { _Changed -= value; }
        }

        public CharacterSheetSlotInfo Info { get; private set; }

        private ItemInfo _Item;
        public ItemInfo Item
        {
            get { return _Item; }
            set
            {
                // Assigning the item already held does nothing, so Changed fires only on a real
                // change; null always passes the check and empties the slot.
                if (_Item != value)
                {
                    if (value != null && !Info.IsAssignable(value))
                        throw new CharacterSheetException(String.Format("Item '{0}' cannot be assigned to the '{1}'-slot", value, Info.Name));

                    _Item = value;

                    CharacterSheetSlotChanged snapshot = _Changed;
                    if (snapshot != null) snapshot(this);
                }
            }
        }

        internal CharacterSheetSlot(CharacterSheetSlotInfo info)
        {
            Info = info;
        }
        public bool IsAssignable(ItemInfo item) { return Info.IsAssignable(item); }
    }
}
