/*
 * Shows one weapon or upgrade entry in the shop, with picture, name, price and localized damage,
 * wind and range ratings. Setting Weapon files the button into a per-type button list held by
 * StateManager. Setting Identifier then looks up the stats, fills the texts and applies the
 * purchased textures, and it marks the entry active when StateManager's current stats name equals
 * this identifier. Becoming active writes this entry's stats back into StateManager. Texts refresh
 * when IAPManager reports its product list, and the purchased look is reapplied on either purchase
 * event until Dispose unsubscribes.
 */
using Evolution.IAP;
using Evolution.IndianHunter.GUI.Behaviours;
using Evolution.IndianHunter.Types;
using Lanvovio.Mobile.UI;
using Lanvovio.Mobile.UI.Converter;
using System.Collections.Generic;
using UnityEngine;
using Evolution.Components.Character;

namespace Evolution.IndianHunter.GUI.Controls
{
	public class WeaponShopButton : IHButton
	{
		#region Events

		/// <summary>
		/// The custom accessors store subscribers in the private delegate field below.
		/// </summary>
		public event ActiveStateTextureChangedHandler ActiveStateTextureChanged
		{
			add
			{
				_activeStateTextureChanged += value;
			}
			remove
			{
				_activeStateTextureChanged -= value;
			}
		}

		private ActiveStateTextureChangedHandler _activeStateTextureChanged;
		#endregion

		private Texture _activeStateTexture = null;
		private Image _border = null;
		private Image blockedTexture = null;
		private Image weaponPic = null;
		private IHTextBlock headline = null;
		private IHTextBlock description = null;
		private IHTextBlock price = null;
		private IHTextBlock damage = null;
		private IHTextBlock windEffect = null;
		private IHTextBlock distance = null;
		private IHTextBlock nameBlock = null;
		private Image nonActiveBorder = null;
		private string weaponPicTexName = null;
		private IAPIdentifier _iapIdentifier;
		private bool isActive = false;
		/// <summary>
		/// Shared list from StateManager of every button whose weapon has the same type; it stays
		/// null if Weapon's type matches none of the four checked types.
		/// </summary>
		public List<WeaponShopButton> ButtonList = null;
		private string _TextKeyPrefix;
		public ItemInfo _Weapon;

		/// <summary>
		/// Shows or hides the active border and refreshes texts, so the price row switches between
		/// the selected and bought keys.
		/// </summary>
		public bool IsActive
		{
			get
			{
				return isActive;
			}

			set
			{
				isActive = value;
				// Only activation writes to StateManager: it stores this identifier's stats as the
				// current ones for the weapon type.
				if (isActive)
				{
					_border.Visible = true;
					setTextsFromProduct();
					StateManager.SetWeaponStats(ItemLibrary.GetType(Weapon),Identifier.ToString());
				}
				else
				{
					_border.Visible = false;
					setTextsFromProduct();
				}
			}
		}

		/// <summary>
		/// Treats an entry as owned when StateManager reports it through IsUpgradeAvailable, or
		/// when it is one of the four level-0 identifiers, which count as owned with no check.
		/// </summary>
		private bool IsAlreadyPurchased
		{
			get
			{
				bool result = false;
				if (StateManager.IsUpgradeAvailable(Identifier) || Identifier == IAPIdentifier.Arrow0 || Identifier == IAPIdentifier.Bow0 || Identifier == IAPIdentifier.Tomahawk0 || Identifier == IAPIdentifier.Spear0)
				{ 
					result = true;
				}
				return result;
			}
		}

		/// <summary>
		/// Reads Weapon to find the stats type, so Weapon must already be set. This setter can mark
		/// the entry active but never clears IsActive.
		/// </summary>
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
				setTextsFromProduct();
				configurePurchasedMode();
				// Compares the stored stats name with the identifier's enum name, e.g. an
				// identifier named Bow0 matches a stored name "Bow0".
				if (StateManager.GetWeaponStats(ItemLibrary.GetType(Weapon)).name == Identifier.ToString())
				{					
					IsActive = true;
				}
			}
		}

		/// <summary>
		/// Each assignment appends this button to the matching StateManager list, so setting Weapon
		/// twice adds the button twice.
		/// </summary>
		[XmlTypeConverter(typeof(ItemInfoConverter))]
		public ItemInfo Weapon
		{
			get
			{
				return _Weapon;
			}
			set
			{
				_Weapon = value;
				IH_ItemType? type = ItemLibrary.GetType(value);

				// Only WEAPON_Spear_0 is checked for spears; any other type leaves ButtonList
				// unchanged.
				if (type == IH_ItemType.WEAPON_Spear_0)
				{
					StateManager._SpearButtons.Add(this);
					ButtonList = StateManager._SpearButtons;
				}
				else if (ItemLibrary.GetType(value) == IH_ItemType.WEAPON_Tomahawk)
				{
					StateManager._TomahawkButtons.Add(this);
					ButtonList = StateManager._TomahawkButtons;
				}
				else if (ItemLibrary.GetType(value) == IH_ItemType.WEAPON_Bow)
				{
					StateManager._BowButtons.Add(this);
					ButtonList = StateManager._BowButtons;
				}
				else if (ItemLibrary.GetType(value) == IH_ItemType.WEAPON_Arrow)
				{
					StateManager._ArrowButtons.Add(this);
					ButtonList = StateManager._ArrowButtons;
				}			
			}
		}

		public string WeaponPicTexture
		{
			get
			{
				return weaponPicTexName;
			}
			set
			{
				weaponPicTexName = value;
			}
		}

		/// <summary>
		/// A change to prefix "X" sets the keys "X_HEADLINE", "X_DESC" and "X_NAME"; assigning the
		/// same value again does nothing.
		/// </summary>
		public string TextKeyPrefix
		{
			get
			{
				return _TextKeyPrefix;
			}
			set
			{
				if (_TextKeyPrefix != value)
				{
					_TextKeyPrefix = value;
					headline.TextKey = _TextKeyPrefix + "_HEADLINE";
					description.TextKey = _TextKeyPrefix + "_DESC";
					nameBlock.TextKey = _TextKeyPrefix + "_NAME";
				}
			}
		}

		/// <summary>
		/// Lays out the picture, borders and the title/value pairs for damage, wind and range at
		/// fixed pixel positions inside a 500 by 400 area.
		/// </summary>
		public WeaponShopButton(string name = null)
			: base(name)
		{
			weaponPic = new Image(null);
			weaponPic.Position = new Vector2(25f, 0f);
			weaponPic.Size = new Vector2(200f, 200f);
			weaponPic.VAlign = VerticalAlignment.Center;

			nonActiveBorder = new Image(null);
			nonActiveBorder.Position = new Vector2(0f, 0f);
			nonActiveBorder.Size = new Vector2(500, 400);
			isActive = true;
			nonActiveBorder.Visible = true;

			_border = new Image(null);
			_border.Position = new Vector2(0f, 0f);
			_border.Size = new Vector2(500, 400);
			isActive = false;
			_border.Visible = false;

			headline = new IHTextBlock(null);
			headline.Size = new Vector2(250f, 60f);
			headline.Position = new Vector2(220f, 60f);
			headline.Style = IHData.Instance.RegularText_18;

			nameBlock = new IHTextBlock(null);
			nameBlock.Size = new Vector2(150f, 60f);
			nameBlock.Position = new Vector2(55f, 60f);
			nameBlock.Style = IHData.Instance.RegularText_18;

			damageTitle = new IHTextBlock(null);
			damageTitle.Size = new Vector2(100f, 30f);
			damageTitle.Position = new Vector2(230f, 90f);
			damageTitle.Style = IHData.Instance.RegularText_16;
			damageTitle.TextKey = "IH_SHOP_UPGRADE_DAMAGE";

			damage = new IHTextBlock(null);
			damage.Size = new Vector2(110f, 60f);
			damage.Position = new Vector2(350f, 90f);
			damage.Style = IHData.Instance.RegularText_16;

			windEffectTitle = new IHTextBlock(null);
			windEffectTitle.Size = new Vector2(150f, 30f);
			windEffectTitle.Position = new Vector2(230f, 120f);
			windEffectTitle.Style = IHData.Instance.RegularText_16;
			windEffectTitle.TextKey = "IH_SHOP_UPGRADE_WIND";

			windEffect = new IHTextBlock(null);
			windEffect.Size = new Vector2(110f, 30f);
			windEffect.Position = new Vector2(360f, 120f);
			windEffect.Style = IHData.Instance.RegularText_16;

			distanceTitle = new IHTextBlock(null);
			distanceTitle.Size = new Vector2(100f, 30f);
			distanceTitle.Position = new Vector2(230f, 150f);
			distanceTitle.Style = IHData.Instance.RegularText_16;
			distanceTitle.TextKey = "IH_SHOP_UPGRADE_RANGE";

			distance = new IHTextBlock(null);
			distance.Size = new Vector2(110f, 30f);
			distance.Position = new Vector2(360f, 150f);
			distance.Style = IHData.Instance.RegularText_16;

			description = new IHTextBlock(null);
			description.Size = new Vector2(200f, 60f);
			description.Position = new Vector2(230f, 195f);
			description.Style = IHData.Instance.RegularText_16;

			price = new IHTextBlock(null);
			price.Size = new Vector2(90f, 20f);
			price.Position = new Vector2(220f, 100f);
			price.VAlign = VerticalAlignment.Bottom;
			price.Style = IHData.Instance.RegularText_18;

			this.AddChild(weaponPic);
			this.AddChild(blockedTexture);
			this.AddChild(_border);
			this.AddChild(nonActiveBorder);
			this.AddChild(headline);
			this.AddChild(description);
			this.AddChild(price);
			this.AddChild(windEffect);
			this.AddChild(damage);
			this.AddChild(distance);
			this.AddChild(nameBlock);
			this.AddChild(windEffectTitle);
			this.AddChild(damageTitle);
			this.AddChild(distanceTitle);

			this.Style = new GUIStyle();
			this.Style.stretchHeight = true;
			this.Style.stretchWidth = true;
			this.Style.fixedHeight = 0f;
			this.Style.fixedWidth = 0f;

			// These event sources keep a reference to this button until Dispose removes the same
			// three handlers.
			IAPManager.Instance.ProductListReceivedFromServer += HandleProductsReceivedFromServer;
			StateManager.ShopItemPurchased += HandleProductPurchasedSuccessfully;
			ValidateCodeBehaviour.ShopItemPurchased += HandleProductPurchasedSuccessfully;
		}

		/// <summary>
		/// Loads the not-bought background and border first. configurePurchasedMode then replaces
		/// them if the entry is owned.
		/// </summary>
		public override void LoadAssets()
		{
			Debug.Log("Loading Assets in ShopButton");
			weaponPic.Texture = Resources.Load(weaponPicTexName) as Texture;
			Debug.Log(weaponPic.Texture != null);
			_border.Texture = Resources.Load("UI/shop/ActiveBorder") as Texture;
			nonActiveBorder.Texture = Resources.Load("UI/shop/NotBoughtBorder") as Texture;
			this.Texture = Resources.Load("UI/shop/ItemBackgroundNichtGekauft") as Texture;
			configurePurchasedMode();	
		}

		public override void UnLoadAssets()
		{
			weaponPic.Texture = null;
			_border.Texture = null;
			nonActiveBorder.Texture = null;
			this.Texture = null;
		}

		/// <summary>
		/// Detaches the handlers added in the constructor before the base cleanup.
		/// </summary>
		public override void Dispose()
		{
			IAPManager.Instance.ProductListReceivedFromServer -= HandleProductsReceivedFromServer;
			StateManager.ShopItemPurchased -= HandleProductPurchasedSuccessfully;
			ValidateCodeBehaviour.ShopItemPurchased -= HandleProductPurchasedSuccessfully;
			base.Dispose();
		}

		/// <summary>
		/// Re-reads the price once the store's product list is available.
		/// </summary>
		private void HandleProductsReceivedFromServer()
		{
			setTextsFromProduct();
		}

		private void HandleProductPurchasedSuccessfully()
		{
			configurePurchasedMode();
		}
		private IHTextBlock damageTitle = null;
		private IHTextBlock windEffectTitle = null;
		private IHTextBlock distanceTitle = null;

		/// <summary>
		/// Fills price and stat texts from the identifier's stats. Lookups use Weapon and
		/// Identifier, so both must be set.
		/// </summary>
		private void setTextsFromProduct()
		{
			// Unowned entries show the store's price string, and owned ones show a selected or
			// bought key depending on IsActive.
			if (!IsAlreadyPurchased) {
				price.Text = IAPManager.Instance.GetProductPrize(_iapIdentifier);
			} else {
					if (IsActive) 
						price.TextKey = "IH_SHOP_SELECTED";
					else
						price.TextKey = "IH_MENU_SHOP_BOUGHT";
			} 
				

			WeaponStats weaponStats = StateManager.GetWeaponStatsFromXML (ItemLibrary.GetType(Weapon),Identifier.ToString());
			float h1 = 1.0f; // von 
			float h2 = 1.5f; // bis
			float m1 = 2.0f;
			float m2 = 3.0f;
			float hard = 5.0f;
			// Damage maps to five half-open bands, e.g. 1.7 falls in [1.5, 2.0) and gets HIGH.
			// Below 1.0 no branch matches and the previous key stays.
			if (weaponStats.damage >= h1 && weaponStats.damage < h2) {
				damage.TextKey = "IH_SHOP_DAMAGE_NORMAL";
			}
			else if (weaponStats.damage >= h2 && weaponStats.damage < m1) {
				damage.TextKey = "IH_SHOP_DAMAGE_HIGH";
			}
			else if (weaponStats.damage >= m1 && weaponStats.damage < m2) {
				damage.TextKey = "IH_SHOP_DAMAGE_VERYHIGH";
			}
			else if (weaponStats.damage >= m2 && weaponStats.damage < hard) {
				damage.TextKey = "IH_SHOP_DAMAGE_EXTREM";
			} else if (weaponStats.damage >= hard) {
				damage.TextKey = "IH_SHOP_DAMAGE_LEGENDARY";
			}
			
			float w0_1 = 0.25f;
			float w0_2 = 0.5f;
			float w1 = 1.0f;
			float w2 = 1.5f;
			float w3= 2.0f;
			if (weaponStats.wind >= w0_1 && weaponStats.wind < w0_2) {
				windEffect.TextKey = "IH_SHOP_WIND_VERYLOW";
			}
			else if (weaponStats.wind >= w0_2 && weaponStats.wind < w1) {
				windEffect.TextKey = "IH_SHOP_WIND_LOW";
			}
			else if (weaponStats.wind >= w1 && weaponStats.wind < w2) {
				windEffect.TextKey = "IH_SHOP_WIND_NORMAL";
			}
			else if (weaponStats.wind >= w2 && weaponStats.wind < w3) {
				windEffect.TextKey = "IH_SHOP_WIND_STRONG";
			} else if (weaponStats.wind >= w3) {
				windEffect.TextKey = "IH_SHOP_WIND_VERYSTRONG";
			}
			// A wind of 0 lies below the first band, so no branch above matched. This check gives
			// it its own key.
			if (weaponStats.wind == 0) {
				windEffect.TextKey = "IH_SHOP_WIND_NO";
			}
				

			// Arrow Upgrades
			if (ItemLibrary.GetType (Weapon) == IH_ItemType.WEAPON_Arrow) {
				// For arrows a zero stat hides both the title and value rows. A non-zero stat
				// keeps only a retitled, enlarged title, and for range it also shifts the
				// description down by 20 pixels.
				if (weaponStats.distance == 0) {
					distance.Visible = false;
					distanceTitle.Visible = false;
				} else {
					distanceTitle.TextKey = "IH_MENU_SHOP_UPGRADE_ARROW_RANGE";
					distance.Visible = false;
					distanceTitle.Size = new Vector2 (230f, 90f);
					distanceTitle.Position = new Vector2 (230f, 170f);
					description.Position = new Vector2 (230f, 215f);
				}
				if (weaponStats.wind == 0) {
					windEffect.Visible = false;
					windEffectTitle.Visible = false;
				} else {
					windEffectTitle.TextKey = "IH_MENU_SHOP_UPGRADE_ARROW_WIND";
					windEffect.Visible = false;
					windEffectTitle.Size = new Vector2 (230f, 90f);
				}
			}
			// The range value comes from a quadratic in the stat distance, cut to an int. At
			// distance 10 the bow gives 7.913 + 3.986 − 1.888 ≈ 10.01, shown as 10. The tomahawk
			// gives ≈ 10.87, shown as 10, and the spear ≈ 11.18, shown as 11.
			if (ItemLibrary.GetType (Weapon) == IH_ItemType.WEAPON_Bow)
				distance.Text = "" + ((int)(0.079131655f * weaponStats.distance * weaponStats.distance + 0.39859945f * weaponStats.distance - 1.8884454f));
			// Tomahawk
			if (ItemLibrary.GetType (Weapon) == IH_ItemType.WEAPON_Tomahawk)
				distance.Text = "" + ((int)(0.082417585f * weaponStats.distance * weaponStats.distance + 0.21428572f * weaponStats.distance + 0.48351648f));
			// Speer
			if (ItemLibrary.GetType (Weapon) == IH_ItemType.WEAPON_Spear_0)
				distance.Text = "" + ((int)(0.1083916084 * weaponStats.distance * weaponStats.distance - 0.16133866f * weaponStats.distance + 1.9580419063568115));
		}

		/// <summary>
		/// Only switches to the purchased textures. An unowned entry keeps whatever textures it
		/// already has.
		/// </summary>
		private void configurePurchasedMode()
		{
			if (IsAlreadyPurchased)
			{
				nonActiveBorder.Texture = UnityEngine.Resources.Load("UI/shop/NonActiveBorder") as Texture2D;
				this.Texture = UnityEngine.Resources.Load("UI/shop/ItemBackground") as Texture2D;
			}
		}

		/// <summary>
		/// Returns the shared per-type list, or null when Weapon was never assigned a matching
		/// type.
		/// </summary>
		internal IEnumerable<WeaponShopButton> GetWeaponList()
		{
			return ButtonList;
		}
	}
}
