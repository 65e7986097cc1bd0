/*
 * Carries no data of its own; it only builds a LoadingScreenClosedCondition, which completes when
 * the "LoadingScreen" control raises LoadingScreenClosed.
 */
using Evolution.Components.Character.Quests;
using Evolution.Quests;
using Evolution.IndianHunter.GUI.Controls;
using Evolution.IndianHunter.Character.Player;
using Evolution.IndianHunter.Character;
using Evolution.Components.Character;
using UnityEngine;
using Lanvovio.Mobile;
using Evolution;

namespace Evolution.IndianHunter.Quests.Conditions
{
    class LoadingScreenClosedConditionInfo : ConditionInfo
    {
        protected override Condition CreateConditionObject(QuestContext context)
        {
            // The condition's constructor accepts this info but stores nothing from it.
            return new LoadingScreenClosedCondition(context, this);
        }
    }

}
