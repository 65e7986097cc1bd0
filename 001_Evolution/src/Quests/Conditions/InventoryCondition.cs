/*
 * Marks a quest condition complete when the character's inventory holds an item type, either at
 * exactly Info.Count or at least that many. Start checks the current slots once, then Resume
 * subscribes to ItemCountChanged, and Pause or Stop unsubscribe. Resume calls must alternate with
 * Pause or Stop, or the handler is attached more than once.
 */
using System;
using System.Linq;
using UnityEngine;
using Evolution;
using Evolution.Components.Character.Quests.Conditions;

namespace Evolution.Quests.Conditions
{
	public class InventoryCondition : Condition
	{
		public InventoryConditionInfo Info { get; private set; }
	
    	public InventoryCondition(QuestContext context, InventoryConditionInfo info) : base(context)
    	{
			Info = info;
    	}
	
    	protected internal override void Start()
    	{
    		base.Start();
			
    		// Checks the inventory it listens to as it stands before listening, so a condition
    		// already met at start completes without waiting for a change event.
    		var inventory = Context.Manager.Character.Inventory;
    		// One matching slot is enough. For Count 3, a slot holding 5 fails the Exactly test
    		// but passes the at-least test.
    		var count = (Info.Exactly) ? inventory.Count(slot => slot.Item == Info.ItemType && slot.Count == Info.Count) : inventory.Count(slot => slot.Item == Info.ItemType && slot.Count >= Info.Count);
			
    		if (count > 0)
			{
				Completed = true;
			}
			
    		// Subscribes even when the condition is already complete.
    		Resume();
    	}

    	/// <summary>
    	/// Uses the count passed with the event rather than the slot's own count. Completed is only
    	/// ever set to true here, so a later drop below the target does not undo it.
    	/// </summary>
    	private void Inventory_ItemCountChanged(InventorySlot itemSlot ,int count)
    	{
        	if (Info.Exactly)
			{
				Debug.Log(count + " == " + Info.Count);
				if (itemSlot.Item == Info.ItemType && count == Info.Count)
				{
					Completed = true;
				}
			}
			else
			{
				if (itemSlot.Item == Info.ItemType && count >= Info.Count)
				{
					Completed = true;
				}
			}
    	}

    	protected internal override void Stop()
    	{
        	// stop listening to events
        	Context.Manager.Character.Inventory.ItemCountChanged -= Inventory_ItemCountChanged;
    	}

    	protected internal override void Pause()
    	{
    		Stop();
    	}

    	protected internal override void Resume()
    	{
        	// start listening again
        	Context.Manager.Character.Inventory.ItemCountChanged += Inventory_ItemCountChanged;
    	}
	}
}
