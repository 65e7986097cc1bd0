/*
 * Doubles an Image's size once at initialization when the screen is wider than 1300 pixels;
 * deinitialization does not shrink it back.
 */
using UnityEngine;
using Lanvovio.Mobile.UI;

namespace Evolution.IndianHunter.GUI.Behaviours
{
    public class HighResAdjustmentBehaviour : Lanvovio.Mobile.BehaviourGenericBase<Image>
    {
        protected override void Deinitialize(Image target) {
        }
        protected override void Initialize(Image target) {
            if (Screen.width > 1300) {
                target.Size *= 2f;
            }
        }
    }
}
