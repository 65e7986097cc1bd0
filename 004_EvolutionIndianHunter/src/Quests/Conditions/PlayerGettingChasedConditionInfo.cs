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
    /// <summary>
    /// Represents the info for a <see cref="PlayerGettingChasedCondition" />.
    /// </summary>
    public class PlayerGettingChasedConditionInfo : ConditionInfo
    {

        /// <summary>
        /// Scene object names of the animals whose FollowTarget event completes the condition;
        /// looked up when it starts.
        /// </summary>
        public string[] animalNames;

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="PlayerGettingChasedConditionInfo" /> class.
        /// </summary>
        public PlayerGettingChasedConditionInfo(string[] animalNames)
        {

            // Stored by reference, so later changes to the array reach conditions started
            // afterwards.
            this.animalNames = animalNames;

        }

        protected override Condition CreateConditionObject(QuestContext context)
        {
            return new PlayerGettingChasedCondition(context, this);
        }
    }
}
