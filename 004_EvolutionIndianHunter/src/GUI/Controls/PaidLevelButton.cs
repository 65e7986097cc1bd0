/*
 * A level button for a level sold as an in-app purchase. A blocked overlay image covers it until
 * StateManager reports the upgrade for Identifier as available. Then the overlay is hidden, the
 * button is enabled and its scene-change behaviour is marked as bought. Level passes the scene
 * name to that behaviour, and a disabled button is drawn at quarter alpha.
 */
using Lanvovio;
using Lanvovio.Mobile;
using Lanvovio.Mobile.UI;
using Lanvovio.Mobile.UI.Converter;
using UnityEngine;
using Evolution.IndianHunter.GUI.Behaviours;
using Evolution.IndianHunter.Types;

namespace Evolution.IndianHunter.GUI.Controls
{
    public class PaidLevelButton : IHButton
    {
        protected PaidSceneChangeBehaviour _Behaviour;
        
        protected string _Level;
        public string Level
        {
            get
            {
                return _Level;
            }

            set
            {
                // The scene goes to _Behaviour, the behaviour that is added to this button.
                _Behaviour.Scene = value;
                _Level = value;
            }
        }
        private string _Prefix;

        private IAPIdentifier _iapIdentifier;
        private Image blockedImage;

        /// <summary>
        /// True exactly when StateManager.IsUpgradeAvailable reports the upgrade for Identifier.
        /// </summary>
        private bool IsAlreadyPurchased
        {
            get
            {
                bool pRet = false;
                if (StateManager.IsUpgradeAvailable(Identifier))
                {
                    pRet = true;
                }
                return pRet;
            }
        }

        public string TextKeyPrefix
        {
            get
            {
                return _Prefix;
            }
            set
            {
                _Prefix = value;
            }

        }
        private PaidSceneChangeBehaviour _PaidBehaviour;

        [XmlTypeConverter(typeof(TextureConverter))]
        public Texture BlockedTexture
        {
            get
            {
                return (blockedImage != null) ? blockedImage.Texture : null;
            }
            set
            {
                if (blockedImage != null)
                {
                    blockedImage.Texture = value;
                }
            }
        }
        
        [XmlTypeConverter(typeof(IAPIdentifierConverter))]
        public IAPIdentifier Identifier
        {
            get
            {
                return _iapIdentifier;
            }
            set
            {
                _iapIdentifier = value;
                // Each assignment rechecks the purchase, so setting Identifier unblocks a level
                // that is already owned.
                ConfigurePurchasedMode();
            }
        }

        public PaidLevelButton(string name = null)
            : base(name)
        {
            blockedImage = new Image();
            blockedImage.Size = new Vector2(115, 115);
            blockedImage.Position = new Vector2(0, 0);
            blockedImage.HAlign = HorizontalAlignment.Center;
            blockedImage.Visible = true;

            this._PaidBehaviour = new PaidSceneChangeBehaviour();
            _PaidBehaviour.Scene = _Level;    

            AddChild(blockedImage);

            this._Behaviour = new PaidSceneChangeBehaviour();
            _Behaviour.IsAlreadyBought = true;
            AddBehaviour(this._Behaviour);

            // ConfigurePurchasedMode first resets IsAlreadyBought to false, so the true set above
            // lasts only if the purchase check passes.
            ConfigurePurchasedMode();
        }

        protected override void DrawInternal()
        {
            base.DrawInternal();
            // Alpha is set after drawing, so a change to IsDisabled shows from the next frame.
            Alpha = (IsDisabled) ? 0.25f : 1f;
        }

        public void ConfigurePurchasedMode()
        {
            // Only the bought case changes anything else; the overlay and the disabled state are
            // not set back here.
            _Behaviour.IsAlreadyBought = false;
            if (IsAlreadyPurchased)
            {
                Debug.Log("1");
                this.IsDisabled = false;
                _Behaviour.IsAlreadyBought = true;
                blockedImage.Visible = false;
            }
        }
    }
}
