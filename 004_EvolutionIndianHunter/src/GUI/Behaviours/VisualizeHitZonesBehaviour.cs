/*
 * Toggles body-part hit-zone display on every NPCBaseWithBodyParts in the scene from a single
 * button. Each click flips a flag, swaps the button texture and pushes the flag to all such
 * objects found at that moment. While display is on the button shows NormalTexture, and otherwise
 * SelectedTexture. resetButton returns the flag and texture to off without touching the NPCs, and
 * it needs Initialize to have run so the button is known.
 */
using Lanvovio.Mobile;
using Lanvovio.Mobile.UI.Converter;
using UnityEngine;
using Evolution.IndianHunter;
using Evolution.IndianHunter.GUI.Controls;

namespace Evolution.IndianHunter.GUI.Behaviours
{
    public class VisualizeHitZonesBehaviour : BehaviourGenericBase<IHButton>
    {
        /// <summary>
        /// Starts off. Only a click or resetButton changes it.
        /// </summary>
        private bool _DoVisualizeBisonHitZones = false;

        private IHButton _TargetButton = null;

        private Texture _SelectedTexture = null;

        [XmlTypeConverter(typeof(TextureConverter))]
        public Texture SelectedTexture
        {
            get
            {
                return _SelectedTexture;
            }
            set
            {
                _SelectedTexture = value;
                // The setter paints the button immediately, whatever the toggle state, until the
                // next click or reset applies the state mapping.
                if (_TargetButton != null)
                {
                    _TargetButton.Texture = _SelectedTexture;
                }
            }
        }

        private Texture _NormalTexture = null;

        [XmlTypeConverter(typeof(TextureConverter))]
        public Texture NormalTexture
        {
            get
            {
                return _NormalTexture;
            }
            set
            {
                _NormalTexture = value;
                if (_TargetButton != null)
                {
                    _TargetButton.Texture = _NormalTexture;
                }
            }
        }

        protected override void Deinitialize(IHButton target)
        {
            target.Click -= HandleTargetClicked;
        }

        protected override void Initialize(IHButton target)
        {
            target.Click += HandleTargetClicked;
            _TargetButton = target;
        }

        private void _VisualizeBisonHitZones()
        {
            // FindObjectsOfType returns only loaded, active objects. NPCs that appear later keep
            // their own setting until the next click.
            NPCBaseWithBodyParts[] theBisonArray = UnityEngine.Object.FindObjectsOfType(typeof(NPCBaseWithBodyParts)) as NPCBaseWithBodyParts[];
            if (theBisonArray != null)
            {
                if (theBisonArray.Length > 0)
                {
                    foreach (NPCBaseWithBodyParts bison in theBisonArray)
                    {
                        if (bison != null)
                        {
                            bison.VisualizeBodyParts = _DoVisualizeBisonHitZones;
                        }
                    }
                }
            }
        }

        void HandleTargetClicked()
        {
            _DoVisualizeBisonHitZones = !_DoVisualizeBisonHitZones;

            // When on, the button shows NormalTexture; when off, it shows SelectedTexture.
            _TargetButton.Texture = _DoVisualizeBisonHitZones ? NormalTexture : SelectedTexture;

            _VisualizeBisonHitZones();
        }

        public void resetButton()
        {
            _DoVisualizeBisonHitZones = false;
            // The flag is false here, so this always selects SelectedTexture.
            _TargetButton.Texture = _DoVisualizeBisonHitZones ? NormalTexture : SelectedTexture;
        }
    }
}
