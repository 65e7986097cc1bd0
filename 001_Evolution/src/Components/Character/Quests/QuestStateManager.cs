/*
 * Works out a quest's state from its child quests and its conditions. IsQuestCompleted first asks
 * AreChildsCompleted, which may fail the quest outright, then requires every condition to be
 * completed before passing the child result on.
 */
using Evolution.Quests;
using Lanvovio;
using Evolution;
using Evolution.Components.Character.Quests;

namespace Evolution.Components.Character.Quests
{
    public class QuestStateManager
    {
        protected virtual QuestState AreChildsCompleted(Quest quest)
        {
            bool hasAllChildsCompleted = true;

            foreach (Quest child in quest.Childs)
            {
                QuestCompleteResult result = child.Info.QuestResult;
                // Children marked Ignore never block or fail the parent.
                if (result == QuestCompleteResult.Ignore) continue;

                if (child.State == QuestState.Completed ||
                    child.State == QuestState.Failed)
                {
                    // A finished child whose result is Fail fails the parent at once, whether it
                    // ended Completed or Failed.
                    if (result == QuestCompleteResult.Fail) return QuestState.Failed;
                }
                else hasAllChildsCompleted = false;
            }

            // With no children, or only ignored ones, this yields Completed; otherwise any
            // unfinished child yields Any.
            return hasAllChildsCompleted ? QuestState.Completed : QuestState.Any;
        }

        internal QuestState IsQuestCompleted(Quest quest)
        {
            // determine childs-state.
            QuestState childState = AreChildsCompleted(quest);
            if (childState == QuestState.Failed) return QuestState.Failed;

            // determine quest's/condition's state.
            bool hasAllTasksCompleted = true;
            foreach (Condition condition in quest.Conditions)
            {
                hasAllTasksCompleted &= condition.Completed;

                // break the loop because we are not completed!
                if (!hasAllTasksCompleted) return QuestState.Any;
            }

            // return our child-state.
            return childState;
        }
    }
}
