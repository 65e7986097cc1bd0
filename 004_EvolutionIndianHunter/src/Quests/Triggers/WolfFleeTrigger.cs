/*
 * Makes the five named wolves flee by setting IsFleeing on each wolf's WolfExtension component.
 */
using Evolution.Quests;
using UnityEngine;



namespace Evolution.IndianHunter.Quests.Triggers
{
    internal class WolfFleeTrigger : Trigger
    {
        public WolfFleeTriggerInfo Info { get; private set; }

        public WolfFleeTrigger(QuestContext context, WolfFleeTriggerInfo info)
            : base(context)
        {
            this.Info = info;
        }

        protected override void Execute()
        {
            // Each wolf must be found; a missing one makes the loop throw when it reaches it,
            // which leaves the wolves after it unchanged.
            GameObject[] wolfes = new GameObject[]
        {
            GameObject.Find("anml_wolf_1"),
            GameObject.Find("anml_wolf_2"),
            GameObject.Find("anml_wolf_3"),
            GameObject.Find("anml_wolf_4"),
            GameObject.Find("anml_lead_wolf")
        };
            foreach (GameObject wolf in wolfes)
            {
                WolfExtension wolfscript = wolf.GetComponent<WolfExtension>();
                wolfscript.IsFleeing = true;
            }
        }
    }
}
