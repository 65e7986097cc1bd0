/*
 * Tests the inventory, the character sheet and building on bare item objects and the quest tests'
 * character, with no frames run. The inventory reports count changes through an event. The sheet
 * puts items into fitting slots and moves any displaced item into the inventory. Building checks
 * the character's resources and then consumes them.
 */
using System.Collections.Generic;
using System.Linq;
using Evolution;
using Evolution.Components.Character;
using Evolution.Components.Character.Abilities;
using Evolution.Components.Character.Items;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ItemTests
    {
        [Fact]
        public void InventoryKeepsOneSlotPerItemAndReportsCountChanges()
        {
            var inventory = new Inventory();
            var stone = new MiscItem(1);
            var counts = new List<int>();
            // Records only the counts the event reports, which shows which assignments count as
            // changes.
            inventory.ItemCountChanged += (slot, count) => counts.Add(count);
            // CreateSlot on an existing item returns the same slot. So += 2 from 0 reports 2,
            // setting 2 again reports nothing, and -- reports 1, which gives {2, 1} and a single
            // slot.
            inventory.CreateSlot(stone).Count += 2;
            inventory.CreateSlot(stone).Count = 2;
            inventory.CreateSlot(stone).Count--;
            Assert.Single(inventory);
            Assert.Equal(new[] { 2, 1 }, counts);
        }

        [Fact]
        public void SheetTakesAttachableItemsInFittingSlotsAndReturnsTheDisplaced()
        {
            var character = new QuestTests.TestCharacter();
            var spear = new RangedWeaponInfo(1, WeaponInfo.WeaponClassification.Spear);
            var tomahawk = new RangedWeaponInfo(2, WeaponInfo.WeaponClassification.Tomahawk);
            CharacterSheetSlot hand;
            Assert.True(character.Sheet.FindSlot(UsageType.Weapon, out hand));

            Assert.True(character.Sheet.AttachItem(spear, hand));
            // The hand is taken, so the tomahawk displaces the spear, which lands in the inventory
            // with count 1.
            Assert.True(character.Sheet.AttachItem(tomahawk, hand));
            Assert.Same(tomahawk, hand.Item);
            Assert.Equal(1, character.Inventory.CreateSlot(spear).Count);

            // A misc item fits no sheet slot, so AttachItem without a slot returns false instead
            // of throwing.
            Assert.False(character.Sheet.AttachItem(new MiscItem(3)));
            // Assigning an unfitting item straight to a slot throws, while AttachItem into that
            // slot takes a fitting abilities item.
            Assert.Throws<CharacterSheetException>(() => character.Sheet["ABILITIES"].Item = new MiscItem(4));
            Assert.True(character.Sheet.AttachItem(new CharacterAbilities(5), character.Sheet["ABILITIES"]));
        }

        [Fact]
        public void ItemIsBuiltFromItsResources()
        {
            var character = new QuestTests.TestCharacter();
            var wood = new MiscItem(1);
            var sinew = new MiscItem(2);
            var bow = new MiscItem(3);
            bow.BuildResources.Add(new BuildResourceInfo(wood, Vector2.zero));
            bow.BuildResources.Add(new BuildResourceInfo(sinew, new Vector2(10, 5)));
            character.Inventory.CreateSlot(wood).Count = 1;
            // Only wood is present, so the sinew is still missing.
            Assert.False(bow.HasAllBuildResources(character));
            character.Inventory.CreateSlot(sinew).Count = 1;
            Assert.True(bow.HasAllBuildResources(character));

            // Building consumes each resource: wood goes from 1 to 0 and the bow from 0 to 1, so a
            // second build lacks resources.
            bow.Build(character);
            Assert.Equal(1, character.Inventory.CreateSlot(bow).Count);
            Assert.Equal(0, character.Inventory.CreateSlot(wood).Count);
            Assert.False(bow.HasAllBuildResources(character));
        }
    }
}
