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
    /// Represents the info for a <see cref="HitByAnimalCondition" />.
    /// </summary>
    class HitByAnimalConditionInfo : ConditionInfo
    {

        /// <summary>
        /// Scene object names of the animals to watch; each is passed to GameObject.Find when a
        /// condition starts, not here.
        /// </summary>
        public string[] animalNames;

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="HitByAnimalConditionInfo" /> class.
        /// </summary>
        public HitByAnimalConditionInfo(string[] animalNames)
        {

            // The array is stored by reference, so later changes to it reach conditions started
            // afterwards.
            this.animalNames = animalNames;

        }

        protected override Condition CreateConditionObject(QuestContext context)
        {
            return new HitByAnimalCondition(context, this);
        }
    }
}
