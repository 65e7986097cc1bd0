/*
 * Trigger that starts PlayerRideCharacter's level-12 end sequence the first time a collider
 * carrying that component enters.
 */
using UnityEngine;
using Evolution;

using Evolution.IndianHunter.Character.NPC;
using Evolution.IndianHunter.Character.Player;

namespace Evolution.IndianHunter.World.Triggers
{
    [AddComponentMenu("! EVO !/Triggers/CutSceneTrigger")]
    class CutSceneTrigger : MonoBehaviour
    {
        private bool _CutSceneStarted = false;

        /// <summary>
        /// Starts the end sequence when the riding player enters
        /// </summary>
        /// <param name="other">The other collider</param>
        void OnTriggerEnter(Collider other)
        {
            if (!_CutSceneStarted)
            {
                PlayerRideCharacter player = other.GetComponent<PlayerRideCharacter>();

                if (player != null)
                {
                    player.StartEndSequenceInLevel12();
                    // The flag is set only after a rider was found, so other colliders that enter
                    // first do not use up the trigger.
                    _CutSceneStarted = true;
                }
            }
        }
    }
}
