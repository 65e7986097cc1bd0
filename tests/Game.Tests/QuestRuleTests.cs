/*
 * Checks two quest conditions built on the TestCharacter from QuestTests. The first is a timer
 * condition that counts only while its quest runs and posts its start and stop on the TIMER
 * channel. The second is a weapon inventory goal that also counts a weapon held in the hand.
 */
using System.Collections.Generic;
using Evolution;
using Evolution.Components.Character.Items;
using Evolution.Components.Character.Quests;
using Evolution.Components.Character.Quests.Conditions;
using Evolution.IndianHunter.Quests.Conditions;
using Evolution.Quests;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class QuestRuleTests
    {
        [Fact]
        public void TimerRunsOutOnlyWhileItsQuestRunsAndTellsTheDisplay()
        {
            var shown = new List<string>();
            var info = new TimerConditionInfo(1f);
            // The listener keeps only messages whose Tag is this condition's info, so other timers
            // posting on the channel are ignored.
            EvoApplication.ActionChannels["TIMER"].Add(d => { if (d.Tag == info) shown.Add(d.Name + ":" + d.State); });
            Quest quest = new QuestTests.TestCharacter().Quests.Add(new QuestInfo(1, conditions: new[] { info }));

            quest.Start();
            Assert.Equal(new[] { "timer:Started" }, shown);
            // Thirty-five running frames complete the one-second timer while twenty-five do not;
            // had the thirty paused frames counted, the quest would have completed before Resume.
            // Pause and resume post nothing, so only Started and Stopped are recorded.
            for (int i = 0; i < 20; i++) Engine.Frame();
            quest.Pause();
            for (int i = 0; i < 30; i++) Engine.Frame();
            quest.Resume();
            for (int i = 0; i < 5; i++) Engine.Frame();
            Assert.Equal(QuestState.Active, quest.State);
            for (int i = 0; i < 10; i++) Engine.Frame();
            Assert.Equal(QuestState.Completed, quest.State);
            Assert.Equal(new[] { "timer:Started", "timer:Stopped" }, shown);
        }
    
        [Fact]
        public void WeaponInTheHandCountsForAWeaponInventoryGoal()
        {
            var character = new QuestTests.TestCharacter();
            var spear = new WeaponInfo(11, WeaponInfo.WeaponClassification.Spear) { Name = "spear" };
            // One spear in the inventory is half the goal of two; attaching it to the sheet
            // completes the quest, so the held spear counts too.
            character.Inventory.CreateSlot(spear).Count = 1;
            Quest quest = character.Quests.Add(new QuestInfo(1, conditions: new[] { new WeaponInventoryConditionInfo(spear, 2) }));

            quest.Start();
            Assert.Equal(QuestState.Active, quest.State);
            character.Sheet.AttachItem(spear);
            Assert.Equal(QuestState.Completed, quest.State);
        }
    }
}
