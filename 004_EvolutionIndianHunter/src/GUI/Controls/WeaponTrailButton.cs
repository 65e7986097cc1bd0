/*
 * Shows the player's trail count on the button, or ∞ once the infinite-trails upgrade is owned.
 * Wiring happens in two stages. A player character change moves the CharacterInitialized
 * subscription to the new character, and that character's initialization then hooks its
 * inventory's ItemCountChanged. Each inventory change redraws the label from the last trail count
 * kept in a field.
 */
using UnityEngine;
using Evolution.IndianHunter.Character.Player;
using Lanvovio.Mobile.UI;
using Lanvovio;
using Lanvovio.Mobile;

namespace Evolution.IndianHunter.GUI.Controls
{
    class WeaponTrailButton : IHButton
    {
        private IHTextBlock _block = null;
        /// <summary>
        /// Last count seen for the TRAIL slot. A change to any other item leaves it unchanged but
        /// still redraws the label with it.
        /// </summary>
        private int _inventoryCount = 0;

        public WeaponTrailButton(string name) : base(name)
        {
            _block = new IHTextBlock();

            _block.Size = new Vector2(20, 20);
            _block.Position = new Vector2(40, 7);
            _block.VAlign = VerticalAlignment.Center;
            Visible = false;
            AddChild(_block);
            _block.Style = IHData.Instance.RegularText;


            EvoApplication.PlayerCharacterChanged += HandlePlayerCharacterChanged;
        }

        private void HandlePlayerCharacterChanged(ICharacter oldCharacter)
        {
            // Both handlers are removed from the previous character first, so a replaced character
            // no longer updates this label.
            if (oldCharacter != null)
            {
                ((PlayerCharacter)oldCharacter).Inventory.ItemCountChanged -= ItemCountChanged;
                ((PlayerCharacter)oldCharacter).CharacterInitialized -= HandleCharacterInitialized;
            }
            if ((PlayerCharacter)EvoApplication.PlayerCharacter != null)
            {
                ((PlayerCharacter)EvoApplication.PlayerCharacter).CharacterInitialized += HandleCharacterInitialized;

            }
        }

        private void DisplayWeaponCount(int countWithinInventory)
        {
            bool iapPurchased = StateManager.IsUpgradeAvailable(Evolution.IndianHunter.Types.IAPIdentifier.UpgradeToInfiniteTrails);
            // The upgrade check runs on every redraw, so buying the upgrade shows ∞ at the next
            // inventory change.
            _block.Text = iapPurchased == true?"∞":countWithinInventory.ToString();
        }

        #region Event Handling
        public void HandleCharacterInitialized()
        {
            ((PlayerCharacter)(EvoApplication.PlayerCharacter)).Inventory.ItemCountChanged += ItemCountChanged;
        }

        public void ItemCountChanged(InventorySlot slot, int count)
        {
            if (slot.Item.Name == IH_ItemType.TRAIL.ToString())
            {
                _inventoryCount = count;
            }
            DisplayWeaponCount(_inventoryCount);
        }
        #endregion
    }
}
