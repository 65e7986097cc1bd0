namespace Evolution {
	/// <summary>
	/// Is used to notify the observer of any changes in the inventory.
	/// </summary>
	public delegate void InventoryChangeHandler ( InventorySlot slot, int count );
}
