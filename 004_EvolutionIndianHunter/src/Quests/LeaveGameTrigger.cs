/*
 * Ends the current level when its quest trigger fires, either after an optional fade to black or
 * after playing the player's death animation. Execute stops gameplay and raycast input at once,
 * then hands the timed part to a coroutine started on the TouchManager instance. Both coroutine
 * paths finish by calling StateManager.LeaveLevel with the Failed flag from the info.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Evolution.Quests;
using Evolution.Components.Character.Quests;
using Evolution.IndianHunter;
using Evolution.IndianHunter.Character.Player;
using Lanvovio;
using UnityEngine;
using Evolution.IndianHunter.World;

namespace Evolution.IndianHunter.Quests
{
    public class LeaveGameTrigger : Trigger
    {
        public LeaveGameTriggerInfo Info { get; private set; }

        public LeaveGameTrigger (QuestContext context, LeaveGameTriggerInfo info) : base(context)
        {
            this.Info = info;
        }

        protected override void Execute()
        {
            StateManager.GameEnabled = false;
            RaycastListener.Instance.Active = false;
            // Death takes precedence, so FadeToBlack is ignored whenever Death is set.
            if (this.Info.Death)
            {
                TouchManager.Instance.StartCoroutine( FinishGameHitByAnimal ());
            }
            else
            {
                TouchManager.Instance.StartCoroutine( FinishGame ());
            }

        }

        private IEnumerator FinishGame()
        {
            Debug.Log ("leaving level failed: " + Info.Failed + " with delay: " + Info.DelayInSeconds);
            float fadetime = 2f;
            PlayerCharacter player = StateManager.CurrentPlayerCharacter;

            if (Info.FadeToBlack) {
                // The fade starts after 2 seconds and the later wait subtracts that time. With a
                // DelayInSeconds of 5, the level is left 5 seconds after the trigger, and the 2
                // second fade-out runs from 2 to 4 seconds.
                yield return new WaitForSeconds (fadetime);
                player.Camera.StartFadeOutAndStayInBlack (fadetime);
                yield return new WaitForSeconds (Info.DelayInSeconds - fadetime);
                player.Camera.StartFadeIn (0, true);
                StateManager.LeaveLevel (true, Info.Failed);
            } else {
                yield return new WaitForSeconds (Info.DelayInSeconds);
                StateManager.LeaveLevel (true, Info.Failed);
            }
        }

        private IEnumerator FinishGameHitByAnimal()
        {
            Debug.Log ("leaving level failed: " + Info.Failed + " with delay: " + Info.DelayInSeconds);

            PlayerCharacter player = StateManager.CurrentPlayerCharacter;
            float fadetime = 2.5f;
            player.DisableCharacterInput();

            // Timing example with DelayInSeconds 4: the death animation starts at 0.1 seconds, the
            // 2.5 second fade-out starts at 1.6 and the level is left at 4.1.
            yield return new WaitForSeconds(0.1f);
            player.animation.CrossFade("Death_a", UnityEngine.Random.Range(0.1f, 0.2f));
            yield return new WaitForSeconds(Info.DelayInSeconds-fadetime);
            player.Camera.StartFadeOut(fadetime);
            yield return new WaitForSeconds(fadetime);
            player.Camera.StartFadeIn(0, true);
            StateManager.LeaveLevel(true, Info.Failed);
        }
    }
}
