/*
 * Quest data for the human friendly-fire condition. The live condition comes from
 * CreateConditionObject, which passes this info along with the context.
 */
namespace Evolution.IndianHunter.Quests.Conditions
{
    using Evolution;
    using Evolution.Components.Character.Quests;
    using Evolution.Common;
    using Evolution.Quests;
    using Evolution.IndianHunter.Types;

	public class HumanFriendlyFireConditionInfo : ConditionInfo
	{		
        protected override Condition CreateConditionObject(QuestContext context)
		{
            return new HumanFriendlyFireCondition(context, this);
		}
	
	}
}
