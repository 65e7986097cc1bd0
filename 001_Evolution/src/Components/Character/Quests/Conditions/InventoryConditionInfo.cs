/*
 * Holds the settings of an inventory-based quest condition (item type, count, exact-match and
 * weapon flags) and turns them into an InventoryCondition bound to a quest context.
 */
using Evolution.Quests;
using Evolution.Quests.Conditions;

namespace Evolution.Components.Character.Quests.Conditions {
  public class InventoryConditionInfo : ConditionInfo {
    public ItemInfo ItemType { get; private set; }
    public int Count { get; private set; }
    public bool Exactly { get; private set; }
    public bool IsWeapon { get; private set; }

    public InventoryConditionInfo(ItemInfo itemType, int count = 1, bool exactly = false, bool isWeapon = false) {
      ItemType = itemType;
      Exactly = exactly;
      Count = count;
      IsWeapon = isWeapon;
    }

    /// <summary>
    /// Each call builds a new condition object and hands it this instance, so every condition made
    /// from one info object reads the same settings.
    /// </summary>
    protected internal override Condition CreateConditionObject(QuestContext context) {
      return new InventoryCondition(context, this);
    }
  }
}
