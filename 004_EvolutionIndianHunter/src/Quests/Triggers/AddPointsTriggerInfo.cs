/*
 * Holds the point amount for AddPointsTrigger, fixed at construction because the setter is
 * private, and creates that trigger for a quest context.
 */
using Evolution.Components.Character.Quests;
using Evolution.Quests;

namespace Evolution.IndianHunter.Quests.Triggers
{
	internal class AddPointsTriggerInfo : TriggerInfo
	{
		public int count { get; private set; }

		public AddPointsTriggerInfo (int count)
		{
			this.count = count;
		}

		protected override Trigger CreateConditionObject (QuestContext context)
		{
			return new AddPointsTrigger (context, this);
		}

		
	}
}
