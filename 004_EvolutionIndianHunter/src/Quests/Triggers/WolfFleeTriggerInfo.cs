/*
 * Has no settings of its own and only creates a WolfFleeTrigger for the given quest context.
 */
using Evolution.Components.Character.Quests;
using Evolution.Quests;

namespace Evolution.IndianHunter.Quests.Triggers
{
    internal class WolfFleeTriggerInfo : TriggerInfo
    {

        public WolfFleeTriggerInfo()
        {
        }

        protected override Trigger CreateConditionObject(QuestContext context)
        {
            return new WolfFleeTrigger(context, this);
        }
    }
}
