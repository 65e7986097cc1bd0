/*
 * Turns an IHButton into a toggle that hides or shows the game interface. Each click broadcasts On
 * or Off on the GUIINVISIBLE channel and swaps the button's texture to match. The invisible flag
 * keeps the button and the broadcast state in step.
 */
using Evolution.IndianHunter.GUI.Behaviours;
using Lanvovio.Mobile;
using Lanvovio.Mobile.UI.Converter;
using UnityEngine;

using Evolution.IndianHunter.GUI.Controls;

namespace Evolution.IndianHunter.GUI.Behaviours
{
    /// <summary>
    /// Makes Gui invisible
    /// </summary>
    internal class GUIInvisibleBehaviour : BehaviourGenericBase<IHButton>
    {
        private IHButton _Target;
        /// <summary>
        /// Starts false, so the first click hides the interface and shows InvisibleTexture.
        /// </summary>
        private bool invisible = false;

        [XmlTypeConverter(typeof(TextureConverter))]
        public Texture VisibleTexture{get; set;}
        [XmlTypeConverter(typeof(TextureConverter))]
        public Texture InvisibleTexture{get; set;}

        protected override void Deinitialize(IHButton target)
        {
            target.Click -= HandleTargetClicked;
            _Target = null;
        }

        protected override void Initialize(IHButton target)
        {
            target.Click += HandleTargetClicked;
            _Target = target;
    
        }

        /// <summary>
        /// Plays the shared click feedback, then flips the state.
        /// </summary>
        private void HandleTargetClicked()
        {

            StateManager.ButtonClicked();
            // The Off state here shows the interface again and On hides it.
            if (invisible)
            {
                new ActionData(this, null, ActionState.Off, null).Send("GUIINVISIBLE");
                _Target.Texture = VisibleTexture;
                invisible = false;
            }
            else
            {
                new ActionData(this, null, ActionState.On, null).Send("GUIINVISIBLE");
                _Target.Texture = InvisibleTexture;
                invisible = true;
            }
        }

        /// <summary>
        /// Forces the visible state whatever the flag holds, resending Off; it needs Initialize to
        /// have run first, since _Target is set there.
        /// </summary>
        public void resetButton(){
             new ActionData(this, null, ActionState.Off, null).Send("GUIINVISIBLE");
            _Target.Texture = VisibleTexture;
            invisible = false;
        }
    }
}
