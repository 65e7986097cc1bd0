/*
 * Holds a character's named equipment slots, built once from a CharacterSheetInfo, and moves
 * ItemInfo objects into and out of them. Each slot's Changed event is forwarded through
 * HandleSlotChanged, so SlotChanged subscribers hear about every slot in one place. Attaching to
 * an occupied slot, or clearing through the overloads without an out parameter, pushes the
 * displaced item into the character's Inventory by raising that item's count; the out-parameter
 * ClearSlot overloads hand the item to the caller instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Evolution.Components.Character;
using UnityEngine;

namespace Evolution {
	using Components.Character;

	public class CharacterSheet : IEnumerable<CharacterSheetSlot> {
		/// <summary>
		/// Internal event called when the slot changes.
		/// </summary>
		private CharacterSheetSlotChanged _SlotChanged;
		/// <summary>
		/// Keyed by slot name. Enumeration and every FirstOrDefault lookup walk its Values, whose
		/// order Dictionary does not guarantee, so the "first" matching slot is not tied to the
		/// order of info.Slots.
		/// </summary>
		private Dictionary<string, CharacterSheetSlot> _Slots;
		public virtual CharacterSheetSlot this[string slotName] {
			get {
				CharacterSheetSlot slot;
				// A missing name throws here, unlike the string overloads of AttachItem and
				// ClearSlot, which log or return false.
				if (!_Slots.TryGetValue(slotName, out slot))
					throw new Exception(string.Format("Cannot find slot with name: {0}", slotName));
				return slot;
			}
		}

		public ICharacter Character {
			get;
			private set;
		}

		public event CharacterSheetSlotChanged SlotChanged {
			add {
				_SlotChanged += value;
			} remove {
				_SlotChanged -= value;
			}
		}

		public CharacterSheet(Evolution.Components.Character.CharacterSheetInfo info, ICharacter character) {
			if (info == null)
				throw new ArgumentNullException("info");

			Character = character;
			_Slots = new Dictionary<string, CharacterSheetSlot>(info.SlotCount);

			foreach (var s in info.Slots) {
				// A duplicate slot name in info makes Add throw, so construction fails.
				_Slots.Add(s.Name, new CharacterSheetSlot(s));
				_Slots[s.Name].Changed += new CharacterSheetSlotChanged(HandleSlotChanged);
			}
		}

		public bool FindSlot(UsageType usageType, out CharacterSheetSlot slot) {
			// A slot matches when its usage flags share at least one bit with usageType; a
			// usageType of zero never matches, so the result is false.
			slot = this.FirstOrDefault(p => ((p.Info.SlotUsage & usageType) > 0));
			return slot != null;
		}

		public virtual bool AttachItem(ItemInfo item, string slotName) {
			var slot = this.FirstOrDefault(p => p.Info.Name == slotName);
			if (slot == null) {
				Debug.Log(string.Format("Cannot find a slot named '{0}'", slotName));
				return false;
			}
			return AttachItem(item, slot);
		}

		public virtual bool AttachItem(ItemInfo item, CharacterSheetSlot slot = null) {
			if (item == null)
				throw new ArgumentNullException("item");
			if (slot == null) {
				var slots = this.Where(p => p.IsAssignable(item)).ToArray();
				// Prefers an empty slot that accepts the item, falling back below to an occupied
				// one whose item will be displaced.
				slot = slots.FirstOrDefault(p => p.Item == null && p.IsAssignable(item));
				if (slot == null)
					slot = this.FirstOrDefault(p => p.IsAssignable(item));
				if (slot == null){
					Debug.Log(string.Format("No valid slot found for item: {0}", item));
					return false;
				}
			}

			if (slot.Item != null) {
				// CreateSlot reuses the inventory slot holding this same ItemInfo reference, or
				// adds one, so the old item's count rises by one.
				Character.Inventory.CreateSlot(slot.Item).Count += 1;
			}
			slot.Item = item;
			return true;
		}

		public virtual bool ClearSlot(string slotName) {
			var slot = this.FirstOrDefault(p => p.Info.Name == slotName);
			return ClearSlot (slot);
		}

		/// <summary>
		/// Clears the slot.
		/// </summary>
		/// <returns>false if the slot is null</returns>
		public virtual bool ClearSlot(CharacterSheetSlot slot) {
			if (slot == null)
				return false;
			if (slot.Item != null) {
				var removedItem = slot.Item;
				slot.Item = null;
				Character.Inventory.CreateSlot(removedItem).Count += 1;
			}
			
			slot.Item = null;
			return true;
		}

		public virtual bool ClearSlot(string slotName, out ItemInfo removedItem) {
			var slot = this.FirstOrDefault(p => p.Info.Name == slotName);
			return ClearSlot (slot, out removedItem);
		}

		public virtual bool ClearSlot(CharacterSheetSlot slot, out ItemInfo removedItem) {
			if (slot == null) {
				removedItem = null;
				return false;
			}
			
			removedItem = slot.Item;
			slot.Item = null;
			return true;
		}

		private void HandleSlotChanged(CharacterSheetSlot slot) {
			// The local copy stops a handler removed between the null check and the call from
			// making the invoke fail.
			var copy = _SlotChanged;
			if (copy != null) {
				copy(slot);
			}
		}

		#region IEnumerable implementation

		public IEnumerator<CharacterSheetSlot> GetEnumerator() {
			return _Slots.Values.GetEnumerator();
		}

		#endregion

		#region IEnumerable implementation

		IEnumerator IEnumerable.GetEnumerator() {
			return this.GetEnumerator();
		}

		#endregion
	}
}
