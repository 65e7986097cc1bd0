/*
 * Draws an immediate-mode text field over this control's global rectangle that edits
 * StateManager.PromoCode directly each frame, holding at most 255 characters.
 */
using UnityEngine;
using Lanvovio.Mobile.UI;
namespace Evolution.IndianHunter.GUI.Controls
{
    public class InputTextField : Control
    {
        public InputTextField(string name = null)
            : base(name)
        {
        }

        protected override void DrawInternal()
        {
            Vector2 pGlobalPosition = GlobalPosition;
            Vector2 pSize = Size;
            StateManager.PromoCode = UnityEngine.GUI.TextField(new Rect(pGlobalPosition.x, pGlobalPosition.y, pSize.x, pSize.y), StateManager.PromoCode, 255);
        }
    }
}
