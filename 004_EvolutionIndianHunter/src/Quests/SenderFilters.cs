/*
 * Supplies sender filters for quest conditions. One shared filter accepts any player character,
 * and per-quest filters accept a quest only when it belongs to the current player and matches a
 * given quest reference.
 */
using System;
using Evolution.Components.Character.Quests;
using Evolution.Components.Character.Quests.Conditions;
using Evolution.IndianHunter.Character.Player;
using Evolution.Quests;

namespace Evolution.IndianHunter.Quests
{
    public static class SenderFilters
    {
        public static ISenderFilter PlayerFilter { get; private set; }
        static SenderFilters()
        {
            // One instance is shared by all callers, whereas QuestPlayerFilter builds a new object
            // on every call.
            PlayerFilter = new PlayerFilterImp ();
        }

        public static ISenderFilter QuestPlayerFilter (QuestReferenceInfo quest)
        {
            return new CQuestPlayerFilter (quest);
        }

        private class PlayerFilterImp : ISenderFilter
        {
            public bool IsMatching (Object sender, QuestContext context)
            {
                return (sender is PlayerCharacter);
            }
        }

        private class CQuestPlayerFilter : ISenderFilter
        {
            private QuestReferenceInfo _Quest;

            public CQuestPlayerFilter (QuestReferenceInfo quest)
            {
                _Quest = quest;
            }

            public bool IsMatching (Object sender, QuestContext context)
            {
                Quest quest = sender as Quest;
                // The object casts force a reference comparison that bypasses any overloaded
                // equality operator. The quest reference is then resolved in the sender's own
                // context and must yield that same quest.
                return quest != null && (object)quest.Manager.Character == (object)StateManager.CurrentPlayerCharacter && _Quest.GetReference (quest.Context) == quest;
            }
        }

    }
}
