/*
 * Shows the selected weapon's icon with a label giving how many of that weapon the player has, or
 * "∞" when StateManager reports the infinite ammunition upgrade as available for it. When the
 * player character changes, the handlers are moved from the old character to the new one.
 * Inventory and sheet-slot events are hooked only once the new character raises
 * CharacterInitialized. The count is kept as an inventory part and a character-sheet part;
 * separate events update each part, and the two are added for display.
 */
using Lanvovio.Mobile.UI;
using UnityEngine;
using System;
using System.Linq;
using Evolution.IndianHunter.Character.Player;
using Evolution.Components.Character;

namespace Evolution.IndianHunter.GUI.Controls
{
    internal class SelectedWeaponButton : IHButton
    {
        /// <summary>
        /// Count label at (68,42) on the button, starting at "0".
        /// </summary>
        private IHTextBlock _block = null;
        private int _inventoryCount = 0;
        private int _sheetCount = 0;

        public SelectedWeaponButton(string name)
            : base(name)
        {
            _block = new IHTextBlock();
            _block.Size = new Vector2(20, 20);
            _block.Position = new Vector2(68, 42);
            _block.Text = "0";
            _block.VAlign = VerticalAlignment.Center;
            AddChild(_block);
            _block.Style = IHData.Instance.RegularText;
            EvoApplication.PlayerCharacterChanged += HandlePlayerCharacterChanged;
        }

        /// <summary>
        /// Removes all four handlers from the old character but adds only two to the new one; the
        /// other two are added in HandleCharacterInitialized.
        /// </summary>
        private void HandlePlayerCharacterChanged(ICharacter oldCharacter)
        {
            if (oldCharacter != null)
            {
                (oldCharacter as PlayerCharacter).Inventory.ItemCountChanged -= ItemCountChanged;
                (oldCharacter as PlayerCharacter).SelectedWeaponChanged -= HandleSelectedWeaponChanged;
                (oldCharacter as PlayerCharacter).Sheet.SlotChanged -= HandleCharacterSheetSlotChanged;
                (oldCharacter as PlayerCharacter).CharacterInitialized -= HandleCharacterInitialized;
            }
            if ((EvoApplication.PlayerCharacter as PlayerCharacter) != null)
            {
                (EvoApplication.PlayerCharacter as PlayerCharacter).SelectedWeaponChanged += HandleSelectedWeaponChanged;
                (EvoApplication.PlayerCharacter as PlayerCharacter).CharacterInitialized += HandleCharacterInitialized;
            }
        }

        /// <summary>
        /// Example: one weapon in a sheet slot and five in inventory shows "6", unless the upgrade
        /// check applies.
        /// </summary>
        private void DisplayWeaponCount(int countWithinCharacterSheet, int countWithinInventory, ItemInfo weaponInfo)
        {
            
            bool buyMenuToggled = false;

            if (weaponInfo != null)
            {
                buyMenuToggled = StateManager.IsInfiniteAmmunitionUpgradeAvailableForWeapon(weaponInfo);
            }

            if (buyMenuToggled)
            {
                _block.Text = "∞";
            }
            else
            {
                _block.Text = (countWithinCharacterSheet + countWithinInventory).ToString();
            }
        }

        public void HandleCharacterInitialized()
        {
            (EvoApplication.PlayerCharacter as PlayerCharacter).Inventory.ItemCountChanged += ItemCountChanged;
            (EvoApplication.PlayerCharacter as PlayerCharacter).Sheet.SlotChanged += HandleCharacterSheetSlotChanged;

        }


        /// <summary>
        /// Only changes to the selected weapon's slot update the inventory part, and that slot's
        /// count replaces the part; the label is still redrawn for every change.
        /// </summary>
        public void ItemCountChanged(InventorySlot slot, int count)
        {
            ItemInfo currentWeaponInfo = (EvoApplication.PlayerCharacter as PlayerCharacter).SelectedWeapon;
            if (slot.Item == currentWeaponInfo)
            {
                _inventoryCount = count;
            }

            DisplayWeaponCount(_sheetCount, _inventoryCount, currentWeaponInfo);
        }

        /// <summary>
        /// Recomputes both parts from scratch and swaps the icon, with a null weapon giving zero
        /// counts and no texture.
        /// </summary>
        private void HandleSelectedWeaponChanged(ItemInfo info)
        {
            _inventoryCount = 0;
            _sheetCount = 0;
            if (info != null)
            {
                if (EvoApplication.PlayerCharacter.Inventory != null)
                {
                    // Adds up the stack counts of every inventory slot that holds the weapon.
                    _inventoryCount = EvoApplication.PlayerCharacter.Inventory.Where(c => c.Item == info).Select(c => c.Count).Sum();
                }

                if (EvoApplication.PlayerCharacter.Sheet != null)
                {
                    // Counts sheet slots that hold the weapon, one per slot.
                    _sheetCount = (EvoApplication.PlayerCharacter as PlayerCharacter).Sheet.Where(c => c.Item == info).Select(c => 1).Sum();
                }
            }

            DisplayWeaponCount(_sheetCount, _inventoryCount, (EvoApplication.PlayerCharacter as PlayerCharacter).SelectedWeapon);

            Texture = info != null ? info.Icon : null;
        }

        public void HandleCharacterSheetSlotChanged(CharacterSheetSlot slot)
        {
            // Flag test, so any slot whose usage includes Weapon qualifies, even alongside
            // other usage bits.
            if ((slot.Info.SlotUsage & UsageType.Weapon) == UsageType.Weapon)
            {
                // Only the changed slot decides the sheet part here, so the part becomes 1 or 0
                // whatever other sheet slots hold.
                if (slot.Item == (EvoApplication.PlayerCharacter as PlayerCharacter).SelectedWeapon)
                {
                    _sheetCount = 1;
                }
                else
                {
                    _sheetCount = 0;
                }
                DisplayWeaponCount(_sheetCount, _inventoryCount, (EvoApplication.PlayerCharacter as PlayerCharacter).SelectedWeapon);

            }
        }
    } 
}
