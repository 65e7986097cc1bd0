/*
 * Exercises the quest tree. A QuestManager owned by a TestCharacter holds quests whose conditions
 * listen for actions on named channels. When a quest completes, it fires triggers and activates
 * sibling quests by name. Tests post actions on the QT channel through Send, then watch the QT and
 * QUESTS channels or the quests' states.
 */
using System.Collections.Generic;
using System.Linq;
using Evolution;
using Evolution.Components.Character;
using Evolution.Components.Character.Items;
using Evolution.Components.Character.Quests;
using Evolution.Components.Character.Quests.Conditions;
using Evolution.Components.Character.Quests.Triggers;
using Evolution.Quests;
using Xunit;

namespace Game.Tests
{
    public class QuestTests
    {
        /// <summary>
        /// Minimal character shared with QuestRuleTests: an empty inventory and a sheet with a
        /// LEFT_HAND weapon slot and an ABILITIES slot.
        /// </summary>
        internal class TestCharacter : ICharacter
        {
            public TestCharacter()
            {
                Quests = new QuestManager(this);
                Inventory = new Inventory();
                Sheet = new CharacterSheet(new CharacterSheetInfo(0, new[]
                {
                    new CharacterSheetSlotInfo(1) { Name = "LEFT_HAND", SlotUsage = UsageType.Weapon },
                    new CharacterSheetSlotInfo(2) { Name = "ABILITIES", SlotUsage = UsageType.Ability }
                }), this);
            }
            public QuestManager Quests { get; }
            public Inventory Inventory { get; }
            public CharacterSheet Sheet { get; }
        }

        /// <summary>
        /// Posts a Started action with no sender on the QT channel, the channel the test conditions
        /// listen to.
        /// </summary>
        private static void Send(string name) { new ActionData(null, name, ActionState.Started).Send("QT"); }

        [Fact]
        public void QuestTreeCompletesThroughActionsAndActivatesItsSibling()
        {
            var posted = new List<string>();
            var states = new List<string>();
            EvoApplication.ActionChannels["QT"].Add(d => posted.Add(d.Name));
            EvoApplication.ActionChannels["QUESTS"].Add(d => { if (d.Sender is Quest) states.Add(((Quest)d.Sender).Info.Name + ":" + d.Tag); });
            // The gate is active by default; when completed it posts SHOW_BISON and activates
            // QT_HUNT by name. The hunt waits for BISON_DOWN.
            var gate = new QuestInfo(2, conditions: new[] { new ActionConditionInfo("QT", "GATE_OPEN") },
                completedTriggers: new[] { new ActionTriggerInfo("QT", "SHOW_BISON", ActionState.Started) },
                completeQuestActivations: new QuestReferenceInfo[] { "QT_HUNT" }) { Name = "QT_GATE", IsActiveByDefault = true };
            var hunt = new QuestInfo(3, conditions: new[] { new ActionConditionInfo("QT", "BISON_DOWN") }) { Name = "QT_HUNT" };
            var character = new TestCharacter();
            Quest root = character.Quests.Add(new QuestInfo(1, new[] { gate, hunt }) { Name = "QT_ROOT" });
            Assert.Equal(QuestState.Inactive, root.State);

            root.Start();
            // BISON_DOWN sent while the hunt is still inactive does not complete it. The hunt
            // becomes active only after GATE_OPEN, and the root completes only once both children
            // have.
            Send("BISON_DOWN");
            Assert.Equal(QuestState.Inactive, root.Childs.Last().State);
            Send("GATE_OPEN");
            Assert.Equal(QuestState.Completed, root.Childs.First().State);
            Assert.Equal(QuestState.Active, root.Childs.Last().State);
            Assert.Contains("SHOW_BISON", posted);
            Assert.Equal(QuestState.Active, root.State);
            Send("BISON_DOWN");
            Assert.Equal(QuestState.Completed, root.State);
            // Only names starting with QT_ are compared, which keeps out other quests reporting on
            // QUESTS; the order shows a parent activating before its child and completing after
            // it.
            Assert.Equal(new[] { "QT_ROOT:Active", "QT_GATE:Active", "QT_GATE:Completed", "QT_HUNT:Active", "QT_HUNT:Completed", "QT_ROOT:Completed" },
                states.Where(s => s.StartsWith("QT_")));
        }

        [Fact]
        public void EndedFailChildFailsItsParentAndStopsTheRest()
        {
            var failedTriggers = new List<string>();
            EvoApplication.ActionChannels["QT"].Add(d => failedTriggers.Add(d.Name));
            // The watchdog's result is Fail, so meeting its condition fails the quest instead of
            // completing it.
            var watchdog = new QuestInfo(2, conditions: new[] { new ActionConditionInfo("QT", "PLAYER_HIT") })
                { IsActiveByDefault = true, QuestResult = QuestCompleteResult.Fail };
            var task = new QuestInfo(3, conditions: new[] { new ActionConditionInfo("QT", "NEVER") }) { IsActiveByDefault = true };
            Quest root = new TestCharacter().Quests.Add(new QuestInfo(1, new[] { watchdog, task },
                failedTriggers: new[] { new ActionTriggerInfo("QT", "LEAVE_LEVEL", ActionState.Stopped) }));

            // One PLAYER_HIT fails the root, sets the unfinished task back to Inactive and fires
            // the root's failed trigger, which posts LEAVE_LEVEL.
            root.Start();
            Send("PLAYER_HIT");
            Assert.Equal(QuestState.Failed, root.State);
            Assert.Equal(QuestState.Inactive, root.Childs.Last().State);
            Assert.Contains("LEAVE_LEVEL", failedTriggers);
        }

        [Fact]
        public void ConditionReportsOnlyRealChanges()
        {
            // Condition A waits for a Started A; B is never sent, so the root stays Active.
            Quest root = new TestCharacter().Quests.Add(new QuestInfo(1, conditions: new[]
                { new ActionConditionInfo("QT", "A", ActionState.Started), new ActionConditionInfo("QT", "B") }));
            root.Start();
            Condition a = root.Conditions.First();
            int changes = 0;
            a.StateChanged += (c, state) => changes++;
            // A Stopped A is no match. The first Started A completes the condition and the second
            // changes nothing, giving one StateChanged event.
            new ActionData(null, "A", ActionState.Stopped).Send("QT");
            Assert.False(a.Completed);
            Send("A");
            Send("A");
            Assert.Equal(1, changes);
            Assert.Equal(QuestState.Active, root.State);
        }

        [Fact]
        public void InventoryConditionCompletesWhenOneSlotHoldsTheCount()
        {
            var character = new TestCharacter();
            var stone = new MiscItem(7) { Name = "stone" };
            character.Inventory.CreateSlot(stone).Count = 1;
            // The goal needs two stones held in one slot.
            Quest collect = character.Quests.Add(new QuestInfo(1, conditions: new[] { new InventoryConditionInfo(stone, 2) }));
            collect.Start();
            Assert.Equal(QuestState.Active, collect.State);
            // The true argument makes a second slot; with one stone in each, the total is two but
            // the quest stays active.
            character.Inventory.CreateSlot(stone, true).Count = 1;
            Assert.Equal(QuestState.Active, collect.State);
            // Adding one to the slot returned by CreateSlot without the flag brings a single slot
            // to two, which completes the quest.
            character.Inventory.CreateSlot(stone).Count += 1;
            Assert.Equal(QuestState.Completed, collect.State);
        }
    }
}
