/*
 * Coyote variant that never goes through the attendive, chase or strike sequence: any notice sends
 * it straight into flight. On death it records the coyote kill achievement and shows a window for
 * it.
 */
namespace Evolution.IndianHunter.Character.NPC {
    using System.Collections.Generic;
    using Character.NPC;
    using Evolution.Achievements;
    using Evolution.IndianHunter.GUI.Controls;
    using Lanvovio.Mobile;
    using UnityEngine;
    
    class CoyoteExtension : AttackBehaviour
    {
        /// <summary>
        /// This skips the base guards on fleeing, attacking and the 0.5 s notice interval, so each
        /// notice restarts the flight toward a new flee point.
        /// </summary>
        protected override void ReactAsFoeWasNoticed(GameObject foe) {
                Flee(_GetFleePoint());
        }

        protected override void Die()
        {
            var achievmentsProgress = new List<KeyValuePair<AchievementIdentifier, double>>();

            // Only an incomplete achievement is added, so after the first recorded kill the list
            // stays empty and no window is shown.
            if (!AchievementManager.Instance.IsAchievementComplete(AchievementIdentifier.General_Kill_Koyote)) {
                achievmentsProgress.Add(new KeyValuePair<AchievementIdentifier, double>(AchievementIdentifier.General_Kill_Koyote, 100));
            }

            AchievementManager.Instance.AddAchievementsProgress(achievmentsProgress);

            foreach (var item in achievmentsProgress) {
                UIContext.Instance.GetComponent<UIStateContainer>("IH:Ingame", true).AddChild(new AchievementWindow(item.Key.ToString()));
            }            
            // Achievement handling runs before the base death logic.
            base.Die();
        }   
    }
}
