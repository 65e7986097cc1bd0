using Evolution.Components.Character;

namespace Evolution {
	/// <summary>
	/// An item of an inventory and how many of it there are; the count may go below zero.
	/// </summary>
	public class InventorySlot {
		/// <summary>
		/// Internal event where the count is changed.
		/// </summary>
		private InventoryChangeHandler _ItemCountChanged;
		private int _Count;

		public event InventoryChangeHandler ItemCountChanged {
			add {
				_ItemCountChanged += value;
			} remove {
				_ItemCountChanged -= value;
			}
		}

		public ItemInfo Item {
			get;
			private set;
		}

		/// <summary>
		/// ItemCountChanged is raised with the new count, only when the count really changes.
		/// </summary>
		public int Count {
			get {
				return _Count;
			} set {
				if (_Count != value) {
					_Count = value;
					var copy = _ItemCountChanged;
					if (copy != null) {
						copy(this, value);
					}
				}
			}
		}

		public InventorySlot(ItemInfo item) {
			Item = item;
		}
	}
}
