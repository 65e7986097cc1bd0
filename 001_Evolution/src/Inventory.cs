using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Evolution.Components.Character;

namespace Evolution {
	public class Inventory : IEnumerable<InventorySlot> {
		/// <summary>
		/// Internal event where the slot count is changed.
		/// </summary>
		private InventoryChangeHandler _ItemSlotAdded;
		/// <summary>
		/// Internal event where the total count of a slot is changed.
		/// </summary>
		private InventoryChangeHandler _ItemCountChanged;
		/// <summary>
		/// Internal list containing all slots.
		/// </summary>
		private IList<InventorySlot> _Items = new List<InventorySlot>();

		public event InventoryChangeHandler ItemSlotAdded {
			add {
				_ItemSlotAdded += value;
			} remove {
				_ItemSlotAdded-= value;
			}
		}

		public event InventoryChangeHandler ItemCountChanged {
			add {
				_ItemCountChanged += value;
			} remove {
				_ItemCountChanged-= value;
			}
		}

		#region IEnumerable implementation

		public IEnumerator<InventorySlot> GetEnumerator(){
			return _Items.GetEnumerator();
		}

		#endregion

		#region IEnumerable implementation

		IEnumerator IEnumerable.GetEnumerator(){
			return this.GetEnumerator();
		}

		#endregion

		/// <summary>
		/// Creates an inventory slot to a specific <see cref="ItemInfo"/>
		/// </summary>
		/// <param name="itemType">Item the slot contains</param>
		/// <param name="forceNew">When <c>false</c> a new itemslot will only be created when no item wit the type is slotted</param>
		public InventorySlot CreateSlot (ItemInfo itemType, bool forceNew = false){
			InventorySlot slot;
			if (forceNew)
				slot = AddInventorySlot(itemType);
			else{
				// Casting to object forces a reference comparison, bypassing any == overload on
				// ItemInfo. Two distinct but equal ItemInfo instances therefore get separate
				// slots.
				slot = _Items.FirstOrDefault(p => (object)p.Item == (object)itemType);
				if (slot == null)
					slot = AddInventorySlot(itemType);
			}
			return slot;
		}

		private InventorySlot AddInventorySlot(ItemInfo itemType){
			InventorySlot slot;
			// The count handler is attached before ItemSlotAdded fires, so listeners that change
			// the count during that notice are still forwarded. The notice always reports 0.
			_Items.Add(slot = new InventorySlot(itemType));
			slot.ItemCountChanged += new InventoryChangeHandler (this.HandleItemCountChanged);
			var copy = _ItemSlotAdded;
			if (copy != null){
				copy(slot, 0);
			}
			return slot;
		}

		private void HandleItemCountChanged(InventorySlot slot, int count){
			var copy = _ItemCountChanged;
			if (copy != null){
				copy(slot, count);
			}
		}

		/// <summary>
		/// Pages are zero-based. With 45 items and pageSize 20, page 2 yields indices 40–44 and
		/// page 3 yields nothing. The method is lazy, so it reads the list only when enumerated.
		/// </summary>
		public IEnumerable<InventorySlot> GetSlotsForPage(int page, int pageSize = Constants.DEFAULT_PAGE_SIZE){
			if ( _Items.Count > page * pageSize){
				var loopTo = Math.Min(pageSize * (page + 1), _Items.Count);
				for (int i = page * pageSize; i < loopTo; i++){
					yield return _Items[i];
				}
			}
		}
	}
}
