/*
 * Gathers the five wolves by name and places them in a small diagonal group at a fixed spot. It
 * then sets the child rider as each wolf's noticed foe.
 */
using Evolution.Quests;
using UnityEngine;

namespace Evolution.IndianHunter.Quests.Triggers
{
	internal class SpawnWolfesTrigger : Trigger
	{
		public SpawnWolfesTriggerInfo Info { get; private set; }
        /// <summary>
        /// Filled by Execute and then read by WaitXSecondsThenAttack, so that method needs Execute
        /// to run first.
        /// </summary>
        GameObject[] wolfes;

        public SpawnWolfesTrigger (QuestContext context, SpawnWolfesTriggerInfo info) : base(context)
		{
			this.Info = info;
		}

		protected override void Execute ()
		{
            int spawnOffsetStep = 0;
            wolfes = new GameObject[5];
            wolfes[0] = GameObject.Find("anml_wolf_1");
            wolfes[1] = GameObject.Find("anml_wolf_2");
            wolfes[2] = GameObject.Find("anml_wolf_3");
            wolfes[3] = GameObject.Find("anml_wolf_4");
            wolfes[4] = GameObject.Find("anml_lead_wolf");

            foreach (GameObject wolf in wolfes){
                // The step counter advances twice per wolf. The first wolf is offset by 0 in x and
                // 0.1 in z, the second by 0.2 and 0.3, and the lead wolf by 0.8 and 0.9.
                wolf.transform.position = new Vector3(-193.1217f +0.1f *spawnOffsetStep++, 4.937542f, 301.1968f +0.1f *spawnOffsetStep++);
            }
            WaitXSecondsThenAttack(5);
        }

        private void WaitXSecondsThenAttack(int x)

        {
            foreach (GameObject wolf in wolfes)
            {
                wolf.GetComponent<AnimalExtension>().lastNoticedFoe = GameObject.Find("char_child_riding"); 
            }
        }
    }
}
