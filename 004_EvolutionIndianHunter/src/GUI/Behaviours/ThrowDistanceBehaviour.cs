/*
 * Shows the last throw distance in a panel for four seconds. Initialize builds a text block inside
 * the target panel, hides both and subscribes to StateManager.ThrowDistance. Each nonzero distance
 * updates the text, stamps the time and shows the panel. InternalUpdate hides it again once four
 * seconds pass without a new distance.
 */
using Evolution.IndianHunter.GUI.Controls;
using Lanvovio.Mobile;
using Lanvovio.Mobile.UI;
using UnityEngine;

namespace Evolution.IndianHunter.GUI.Behaviours
{
    /// <summary>
    /// Displays the distance of thrown weapons.
    /// </summary>
    public class ThrowDistanceBehaviour : BehaviourGenericBase<Panel>
    {
        private Panel _Target;

        private IHTextBlock _Block;

        private int _LastDistance = 0;

        private float _Time;

        protected override void Deinitialize(Panel target)
        {
            _Target = null;
            _Block = null;
            StateManager.ThrowDistance -= HandleWeaponReachedTarget;
        }

        protected override void Initialize(Panel target)
        {
            _Target = target;

            // The block is built and added as a child here, and Deinitialize drops only the
            // references.
            _Block = new IHTextBlock(null);
            _Block.Size = new Vector2(150f, 30f);
            _Block.Position = new Vector2(85f, 12f);
            _Block.Text = "";
            _Block.HAlign = HorizontalAlignment.Left;
            _Block.Style = IHData.Instance.RegularText_14;

            _Target.AddChild(_Block);

            _Target.Visible = false;
            _Block.Visible = false;

            StateManager.ThrowDistance += HandleWeaponReachedTarget;
        }

        private void HandleWeaponReachedTarget(int distance)
        {
            // A zero distance is ignored, and the panel keeps its current visibility and text.
            if (distance == 0)
            {
                return;
            }

            _LastDistance = distance;
            _Block.Text = distance + " M";
            // The stamp is what InternalUpdate compares against; before any throw it is 0, so the
            // panel stays hidden.
            _Time = Time.time;
            _Target.Visible = true;
            _Block.Visible = true;
        }

        protected override void InternalUpdate()
        {
            // Checked every update, so the panel is hidden again each frame once more than 4
            // seconds have passed.
            if (Time.time - _Time > 4f)
            {
                _Target.Visible = false;
                _Block.Visible = false;
            }
        }
    }
}
