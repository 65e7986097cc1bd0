using System.Linq;
using Evolution.Components.Character;
using Evolution.Quests;

namespace Evolution.IndianHunter.Quests.Conditions
{
    /// <summary>
    /// Completes when the character holds the weapon at the required count. A weapon counts as the
    /// selected weapon button shows it: its inventory slots plus one for each sheet slot holding
    /// it, as the weapon in the hand is taken out of the inventory.
    /// </summary>
    public class WeaponInventoryCondition : Condition
    {
        private ICharacter _Character;

        public WeaponInventoryConditionInfo Info { get; private set; }

        public WeaponInventoryCondition(QuestContext context, WeaponInventoryConditionInfo info)
            : base(context)
        {
            Info = info;
        }

        protected override void Start()
        {
            base.Start();
            Resume();
        }

        private void Check()
        {
            int count = _Character.Inventory.Where(slot => slot.Item == Info.ItemType).Sum(slot => slot.Count)
                + _Character.Sheet.Count(slot => slot.Item == Info.ItemType);

            if (Info.Exactly ? count == Info.Count : count >= Info.Count)
            {
                Completed = true;
            }
        }

        private void HandleItemCountChanged(InventorySlot slot, int count)
        {
            Check();
        }

        private void HandleSlotChanged(CharacterSheetSlot slot)
        {
            Check();
        }

        protected override void Stop()
        {
            if (_Character != null)
            {
                _Character.Inventory.ItemCountChanged -= HandleItemCountChanged;
                _Character.Sheet.SlotChanged -= HandleSlotChanged;
                _Character = null;
            }
        }

        protected override void Pause()
        {
            Stop();
        }

        /// <summary>
        /// Checks the holdings as they are now, then listens for changes.
        /// </summary>
        protected override void Resume()
        {
            if (_Character == null)
            {
                _Character = Context.Manager.Character;
                _Character.Inventory.ItemCountChanged += HandleItemCountChanged;
                _Character.Sheet.SlotChanged += HandleSlotChanged;
            }
            Check();
        }
    }
}
