using System.Collections.Generic;
using Evolution;
using Evolution.Components.Character.Quests;
using Evolution.Components.Character.Quests.Conditions;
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
            EvoApplication.ActionChannels["TIMER"].Add(d => { if (d.Tag == info) shown.Add(d.Name + ":" + d.State); });
            Quest quest = new QuestTests.TestCharacter().Quests.Add(new QuestInfo(1, conditions: new[] { info }));

            quest.Start();
            Assert.Equal(new[] { "timer:Started" }, shown);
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
    }
}
