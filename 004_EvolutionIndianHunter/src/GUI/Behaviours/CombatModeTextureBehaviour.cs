using Lanvovio.Mobile;
using Lanvovio.Mobile.UI;
using Lanvovio.Mobile.UI.Converter;
using UnityEngine;

using Evolution.IndianHunter.GUI.Controls;
namespace Evolution.IndianHunter.GUI.Behaviours
{
    /// <summary>
    /// Changes the Texture depending on CombatModeEvent
    /// </summary>
    public class CombatModeTextureBehaviour : BehaviourGenericBase<ITextureComponent>
    {
        #region Members

        /// <summary>
        /// Null outside Initialize/Deinitialize; the texture setters and the handler rely on that.
        /// </summary>
        private ITextureComponent _Target;

        /// <summary>
        /// the texture to use while being in CombatMode
        /// </summary>
        private Texture _CombatTexture;

        /// <summary>
        /// the texture to use while being not in CombatMode
        /// </summary>
        private Texture _NormalTexture;

        #endregion

        #region Properties

        /// <summary>
        /// changes combat texture if appropriate.
        /// </summary>
        [XmlTypeConverter(typeof(TextureConverter))]
        public Texture CombatTexture
        {
            get
            {
                return _CombatTexture;
            }
            set
            {
                _CombatTexture = value;

                // Texture properties may be assigned before Initialize runs, so the null check
                // skips drawing until a target exists.
                if (_Target != null && StateManager.CombatMode)
                {
                    _Target.SetTexture(_CombatTexture);
                }
            }
        }

        /// <summary>
        /// changes normal texture if appropriate.
        /// </summary>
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

                // The normal texture is applied at once only when combat mode is currently off.
                if (_Target != null && !StateManager.CombatMode)
                {
                    _Target.SetTexture(_NormalTexture);
                }
            }
        }

        #endregion

        protected override void Deinitialize(ITextureComponent target)
        {
            _Target = null;
            StateManager.CombatModeChanged -= HandleCombatModeChanged;
        }

        protected override void Initialize(ITextureComponent target)
        {
            _Target = target;
            // No texture is applied here, so the icon keeps its previous look until the mode
            // changes or a setter runs.
            StateManager.CombatModeChanged += HandleCombatModeChanged;
        }

        #region Event handler

        /// <summary>
        /// This handler is never subscribed in Initialize or Deinitialize.
        /// </summary>
        private void HandleTargetClicked()
        {
            StateManager.ButtonClicked();

            // Flipping the mode makes StateManager raise CombatModeChanged, which swaps the icon.
            StateManager.CombatMode = !StateManager.CombatMode;
        }

        /// <summary>
        /// changes texture based on combat mode
        /// </summary>
        /// <param name="combatMode">new condition</param>
        private void HandleCombatModeChanged(bool combatMode)
        {
            // This reads _Target without a check, so events after Deinitialize would hit a null.
            _Target.SetTexture(combatMode ? CombatTexture : NormalTexture);
        }


        #endregion
    }
}
