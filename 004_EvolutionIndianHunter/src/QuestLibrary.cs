/*
 * Static quest lookup by level, either global or per NPC. Arrays are sized Level.Count and indexed
 * by the level's integer value. Empty slots and unregistered NPCs return the invisible Empty
 * quest.
 */
using System.Collections.Generic;
using Evolution.Components.Character.Quests;

namespace Evolution.IndianHunter
{
    public static partial class QuestLibrary
    {
        #region Constants

        private static readonly QuestInfo[] Quests = new QuestInfo[Level.Count];
        private static readonly Dictionary<NPC, QuestInfo[]> NPCQuests = new Dictionary<NPC, QuestInfo[]>();
        public static readonly QuestInfo Empty = new QuestInfo(0) { InvisibleToPlayer = true };

        #endregion

        private static QuestInfo[] CreateNPC(NPC npc)
        {
            var list = new QuestInfo[Level.Count];

            // Dictionary.Add throws if the same NPC is registered twice.
            NPCQuests.Add(npc, list);
            return list;
        }

        public static QuestInfo GetItem(Level level)
        {
            return Quests[(int) level] ?? Empty;
        }

        public static QuestInfo GetNpcQuest(Level level, NPC npc)
        {
            QuestInfo[] arr;

            if (NPCQuests.TryGetValue(npc, out arr))
            {
                return arr[(int) level] ?? Empty;
            }

            return Empty;
        }
    }
}
