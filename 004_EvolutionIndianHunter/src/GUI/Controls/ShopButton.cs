/*
 * A shop tile for one in-app product, assembled in the constructor from an item image, a border,
 * headline, description and price text at fixed offsets. Setting Identifier fills the price and
 * applies the purchased appearance. Setting TextKeyPrefix points the headline and description at
 * derived text keys. The constructor subscribes to IAPManager's product-list event and two static
 * ShopItemPurchased events so the tile refreshes when prices arrive or a purchase completes.
 * Dispose removes those handlers, so every button must be disposed to be released from the static
 * events.
 */
using System;
using Evolution.IAP;
using UnityEngine;
using Lanvovio.Mobile;
using Lanvovio.Mobile.UI.Converter;
using Evolution.IndianHunter;
using Evolution.IndianHunter.Types;
using Lanvovio.Mobile.UI;

namespace Evolution.IndianHunter.GUI.Controls
{
	public class ShopButton : IHButton
	{
        /// <summary>
        /// Backing delegate for the custom ActiveStateTextureChanged accessors below.
        /// </summary>
        private ActiveStateTextureChangedHandler _activeStateTextureChanged;
		private Texture _activeStateTexture = null;
        private IAPIdentifier _iapIdentifier;
        private string _TextKeyPrefix;
		
		private Image blockedImage = null;
		private Image ItemPic = null;
		private Image BorderPic = null;
		private IHTextBlock headline = null;
		private IHTextBlock description = null;
		private IHTextBlock price = null;
        
        /// <summary>
        /// Asks StateManager on every read, so the answer tracks the current purchase state.
        /// </summary>
        private bool IsAlreadyPurchased
        {
            get
            {
                bool itemIsAlreadyBoughtNow = false;
                if (StateManager.IsUpgradeAvailable(Identifier))
                {
                    itemIsAlreadyBoughtNow = true;
                }
                return itemIsAlreadyBoughtNow;
            }
        }
        
        [XmlTypeConverter(typeof(TextureConverter))]
        public Texture Texture
        {
            get
            {
                // Texture is the style's normal background. A value that is not a Texture2D is
                // stored as null through the as cast.
                return base.Style.normal.background;
            }
            set
            {
                base.Style.normal.background = value as Texture2D;
            }
        }

        [XmlTypeConverter(typeof(TextureConverter))]
        public Texture ItemPicTexture
        {
            get
            {
				if(this.ItemPic != null)
				{
					return this.ItemPic.Texture;
				} else return null;
            }
            set
			{
				if(this.ItemPic != null)
				{
					this.ItemPic.Texture = value;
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
                // Texts are set before the purchased look. Both reach IAPManager.Instance or
                // StateManager, so these must be available when the identifier is assigned.
                _iapIdentifier = value;
                this.setTextsFromProduct();
                this.configurePurchasedMode();
            }
        }
		
		public string TextKeyPrefix
		{
			set
            {
                // Keys are rebuilt only when the prefix changes. A prefix "X" gives "X_HEADLINE"
                // and "X_DESC".
                if(this._TextKeyPrefix != value)
                {
                    this._TextKeyPrefix = value;
                    headline.TextKey = value + "_HEADLINE";
                    description.TextKey = value + "_DESC";
                }
            }
			
			get
			{
				return this._TextKeyPrefix;
			}
		}

        public ShopButton(string name = null)
            : base(name)
        {
			
			// setup the sub-pieces
            ItemPic = new Image(null);
			ItemPic.Position = new Vector2(35, 75);
			ItemPic.Size = new Vector2(200, 200);
			
            BorderPic = new Image(null);
			BorderPic.Texture = Resources.Load("UI/shop/NotBoughtBorder") as Texture2D;
			BorderPic.Position = new Vector2(0, 0);
			BorderPic.Size = new Vector2(500, 400);
			
			this.headline = new IHTextBlock(null);
			this.headline.Size = new Vector2(230, 60);
			this.headline.Position = new Vector2(200, 60);
			this.headline.Style = IHData.Instance.RegularText_18;

			this.description = new IHTextBlock(null);
			this.description.Size = new Vector2(200, 90);
			this.description.Position = new Vector2(230, 160);
			this.description.Style = IHData.Instance.RegularText_16;
			
			this.price = new IHTextBlock(null);
			this.price.Size = new Vector2(90, 20);
			this.price.Position = new Vector2(215, 100);
			this.price.VAlign = VerticalAlignment.Center;			
			this.price.Style = IHData.Instance.RegularText_18;
			
			this.AddChild(ItemPic);
			this.AddChild(headline);
			this.AddChild(description);
			this.AddChild(price);
			this.AddChild(BorderPic);

            // A fresh GUIStyle replaces any inherited style. A fixed size of 0 lets the style
            // stretch instead of using a fixed size.
            this.Style = new GUIStyle();
            this.Style.stretchHeight = true;
            this.Style.stretchWidth = true;
            this.Style.fixedHeight = 0;
            this.Style.fixedWidth = 0;
			
			// Each subscription here has a matching removal in Dispose.
			IAPManager.Instance.ProductListReceivedFromServer += this.HandleProductsReceivedFromServer;
			StateManager.ShopItemPurchased += this.HandleProductPurchasedSuccessfully;
            GUI.Behaviours.ValidateCodeBehaviour.ShopItemPurchased += this.HandleProductPurchasedSuccessfully;
        }

        public event ActiveStateTextureChangedHandler ActiveStateTextureChanged
        {
            add
            {
                // Delegate.Combine accepts a null first argument, so the first handler added needs
                // no special case.
                _activeStateTextureChanged = (ActiveStateTextureChangedHandler)Delegate.Combine(this._activeStateTextureChanged, value);
            }
            remove
            {
                _activeStateTextureChanged = (ActiveStateTextureChangedHandler)Delegate.Remove(this._activeStateTextureChanged, value);
            }
        }
		
        #region IGUIElement implementation

        public override void Dispose()
        {
			IAPManager.Instance.ProductListReceivedFromServer -= this.HandleProductsReceivedFromServer;
			StateManager.ShopItemPurchased -= this.HandleProductPurchasedSuccessfully;
            GUI.Behaviours.ValidateCodeBehaviour.ShopItemPurchased -= this.HandleProductPurchasedSuccessfully;
            base.Dispose();
        }
		
		public override void LoadAssets()
        {
			// all things go automatically otherwise buttons don't operate, so nothing to do here
        }

        public override void UnLoadAssets()
        {
        }
		
		/// <summary>
		/// Runs the same two steps as the Identifier setter, in the opposite order. Neither step
		/// depends on the other.
		/// </summary>
		private void HandleProductsReceivedFromServer()
		{
			this.configurePurchasedMode();
			this.setTextsFromProduct();
		}
		
		private void HandleProductPurchasedSuccessfully()
		{
			this.configurePurchasedMode();
		}
		
		private void setTextsFromProduct()
		{
            if(!IsAlreadyPurchased)
            {
                // Unpurchased items show the price text from IAPManager. Purchased ones switch to
                // a localized key instead.
                this.price.Text = IAPManager.Instance.GetProductPrize(this._iapIdentifier);
            }
            else
            {
                this.price.TextKey = "IH_MENU_SHOP_BOUGHT";
            }
		}
		
		/// <summary>
		/// The button only switches into the purchased look. Nothing here reverts it.
		/// </summary>
		private void configurePurchasedMode()
		{
			if(this.IsAlreadyPurchased)
			{
				this.BorderPic.Texture = Resources.Load("UI/shop/NonActiveBorder") as Texture2D;
                this.Style.normal.background = Resources.Load("UI/shop/ItemBackground") as Texture2D;
			}
		}

        #endregion
    }
}
