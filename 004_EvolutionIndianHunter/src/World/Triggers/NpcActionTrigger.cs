/*
 * When a collider with PlayerCharacter enters, this trigger runs the configured action on the
 * listed NPCs: for Target, each NPC with a HorseExtension is sent toward Target and each NPC
 * without one is destroyed.
 */
using UnityEngine;
using Evolution;

using Evolution.IndianHunter.Character.NPC;
using Evolution.IndianHunter.Character.Player;

namespace Evolution.IndianHunter.World.Triggers
{
    [AddComponentMenu("! EVO !/Triggers/NpcActionTrigger")]
    public class NpcActionTrigger : MonoBehaviour
    {

        public NpcAction ActionType = NpcAction.Target;

        public GameObject[] NPCs;
        public GameObject Target = null;
        public bool SingleUse = true;

        /// <summary>
        /// Set only when SingleUse is true; otherwise the action runs every time the player enters.
        /// </summary>
        private bool alreadyUsed = false;

        void OnTriggerEnter(Collider other)
        {

            // only detect the player
            if (other.gameObject.GetComponent<PlayerCharacter>() == null)
                return;

            // if already used: return
            if (alreadyUsed)
                return;

            // Target is the only handled value; any other ActionType does nothing, but a SingleUse
            // trigger is still spent.
            switch (ActionType)
            {
                case NpcAction.Target:
                {
                    if (NPCs == null || Target == null)
                        break;

                    foreach (GameObject npc in NPCs)
                    {

                        HorseExtension horse = npc.GetComponent<HorseExtension>();
                        if (horse != null) {
							horse.SetDestination(Target);

						} else {
							Destroy( npc );
						}
                    }
                    break;
                }
            }

            // A single-use trigger is spent even when the action was skipped for a missing Target.
            if (SingleUse)
            {
                collider.enabled = false;
                alreadyUsed = true;
            }
        }

    }
}
