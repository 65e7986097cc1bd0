/*
 * Moves the sneaking coyote in the scene to a fixed point and sends it sneaking toward the
 * character object.
 */
using Evolution.Quests;
using UnityEngine;
using Evolution.IndianHunter.Character.NPC;

namespace Evolution.IndianHunter.Quests.Triggers
{
	internal class SpawnCoyoteTrigger : Trigger
	{
		public SpawnCoyoteTriggerInfo Info { get; private set; }
		
		public SpawnCoyoteTrigger (QuestContext context, SpawnCoyoteTriggerInfo info) : base(context)
		{
			this.Info = info;
		}

		protected override void Execute ()
		{
            // GameObject.Find returns null for a missing or inactive object, so the coyote must be
            // present and active or the next line throws.
            GameObject coyote = GameObject.Find("anml_Coyote_Sneaking");
            coyote.transform.position = new Vector3(-123.93f, 8.045249f, 576.08262f);
            coyote.GetComponent<CoyoteSneakBehaviour>().SneakToTarget(GameObject.Find("char_Akecheta"));
        }
	}
}
