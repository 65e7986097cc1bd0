/*
 * Builds a static catalogue of item definitions, indexed by IH_ItemType, and a table of starting
 * item counts for each level, indexed by LevelID, then answers lookups against both. The static
 * constructor fills the two arrays in a fixed order. Plain items come first, then weapons and
 * composite items whose build parts are fetched back through GetItem, so each part must already be
 * stored before the item that lists it. Every item takes the next number from one shared counter,
 * in the order it is created. Lookups by enum, by name or by instance all read the same arrays.
 * The prefab and texture helpers resolve resource paths through Unity's Resources.Load.
 */
using System;
using System.Collections.Generic;
using Evolution.Components.Character;
using Evolution.Components.Character.Items;
using Evolution.IndianHunter.Types;
using UnityEngine;

namespace Evolution.IndianHunter
{
	/// <summary>
	/// Provides a few ItemInfo objects.
	/// </summary>
	public class ItemLibrary
	{
		/// <summary>
		/// Loads a texture. If the file doesn't exist, it will just return <i>null</i>.
		/// </summary>
		/// <param name="textureName">Name of the texture as the resource path.</param>
		/// <returns>The texture.</returns>
		public static Texture LoadTexture(string textureName)
		{
			// Resources.Load returns null when nothing exists at the path, and casting null stays
			// null. An asset that exists but is not a Texture makes this explicit cast throw
			// InvalidCastException instead.
			return (Texture)Resources.Load(textureName);
		}

		/// <summary> The private item store. </summary>
		private static readonly ItemInfo[] AllItems;

		/// <summary> Inventory table for items per level. </summary>
		private static readonly Dictionary<IH_ItemType, int>[] LevelInventory;

		/// <summary> Generates the static library. </summary>
		static ItemLibrary()
		{
			// Create ItemInfo array from count of ItemTypes
			AllItems = new ItemInfo[Enum.GetValues(typeof(IH_ItemType)).Length];

			// Create level inventory array
			LevelInventory = new Dictionary<IH_ItemType, int>[Enum.GetValues(typeof(LevelID)).Length];

			// ------------------- ITEMS START HERE    ---------------------------------


			// Store uint as counter 
			uint itemTypeValue = 0;

			// Set all items to the item libary
			AllItems[(int)IH_ItemType.TEST_Stone] = new MiscItem(itemTypeValue++) {Name = "IH_Stone"};

			// The stone above took counter value 0. Each item takes the current value and then
			// bumps it, so numbers follow creation order: bonfire 1, wamblee 2, tipi 3, trail 4,
			// and so on. Inserting or moving a creation line renumbers every item after it.
			// Storing by the enum's integer value needs that value to be below the enum's value
			// count, which is the size of AllItems; otherwise the store throws
			// IndexOutOfRangeException.
			var item = new MiscItem(itemTypeValue++) {Name = "IH_LEVEL_01_BONFIRE", IconLarge = "UI/lernboxen/2_Das_Leben_der_Lakota"};
			// item is typed MiscItem by var and reused for each plain item that follows.
			// Reassigning it later only moves the local reference; the object already stored in
			// the array stays in place.
			AllItems[(int)IH_ItemType.IH_LEVEL_01_BONFIRE] = item;

			item = new MiscItem(itemTypeValue++) {Name = "IH_LEVEL_01_WAMBLEE", IconLarge = "UI/lernboxen/1_Die Lakota"};
			AllItems[(int)IH_ItemType.IH_LEVEL_01_WAMBLEE] = item;

			item = new MiscItem(itemTypeValue++) {Name = "IH_LEVEL_01_TIPI", IconLarge = "UI/lernboxen/3_Tipis"};
			AllItems[(int)IH_ItemType.IH_LEVEL_01_TIPI] = item;

			// The trail is stored straight into its slot and gets counter value 4. It has no large
			// icon path.
			AllItems[(int)IH_ItemType.TRAIL] = new MiscItem(itemTypeValue++) {Name = "TRAIL"};

			item = new MiscItem(itemTypeValue++) {Name = "IH_LEVEL_01_SHOOTTARGET", IconLarge = "UI/lernboxen/4_Jagduebungen"};
			AllItems[(int)IH_ItemType.IH_LEVEL_01_SHOOTTARGET] = item;

			item = new MiscItem(itemTypeValue++) {Name = "IH_LEVEL_02_PRAERIE_STONE", IconLarge = "UI/lernboxen/5_Die_Plains"};
			AllItems[(int)IH_ItemType.IH_LEVEL_02_PRAERIE_STONE] = item;

			item = new MiscItem(itemTypeValue++) {Name = "IH_LEVEL_02_RIVER", IconLarge = "UI/lernboxen/6_Der_Fluss"};
			AllItems[(int)IH_ItemType.IH_LEVEL_02_RIVER] = item;

			item = new MiscItem(itemTypeValue++) {Name = "IH_LEVEL_02_TRAMBLING_ASPEN", IconLarge = "UI/lernboxen/8_Trambling_Aspen"};
			AllItems[(int)IH_ItemType.IH_LEVEL_02_TRAMBLING_ASPEN] = item;

			item = new MiscItem(itemTypeValue++) {Name = "IH_LEVEL_02_CREEPING_JUNIPER", IconLarge = "UI/lernboxen/7_Creeping_Juniper"};
			AllItems[(int)IH_ItemType.IH_LEVEL_02_CREEPING_JUNIPER] = item;

			// Like the trail, the bison track is stored without a large icon path.
			AllItems[(int)IH_ItemType.IH_LEVEL_03_BISON_TRACK] = new MiscItem(itemTypeValue++) {Name = "IH_LEVEL_03_BISON_TRACK"};

			item = new MiscItem(itemTypeValue++) {Name = "IH_LEVEL_03_GRANNENKIEFER", IconLarge = "UI/lernboxen/9_Grannenkiefer"};
			AllItems[(int)IH_ItemType.IH_LEVEL_03_GRANNENKIEFER] = item;

			item = new MiscItem(itemTypeValue++) {Name = "IH_LEVEL_03_JIMSONWEED", IconLarge = "UI/lernboxen/28_Jimson_weed"};
			AllItems[(int)IH_ItemType.IH_LEVEL_03_JIMSONWEED] = item;

			item = new MiscItem(itemTypeValue++) {Name = "IH_LEVEL_03_WILDER_SALBEI", IconLarge = "UI/lernboxen/12_Wilder_Salbei"};
			AllItems[(int)IH_ItemType.IH_LEVEL_03_WILDER_SALBEI] = item;

			item = new MiscItem(itemTypeValue++) {Name = "IH_LEVEL_03_WILDE_ZWIEBEL", IconLarge = "UI/lernboxen/11_Wilde_Zwiebel"};
			AllItems[(int)IH_ItemType.IH_LEVEL_03_WILDE_ZWIEBEL] = item;

			// The resource path contains a space. Resources.Load takes paths as written, so this
			// string has to match the asset name exactly.
			item = new MiscItem(itemTypeValue++) {Name = "IH_LEVEL_03_SASKATOON_BERRIES", IconLarge = "UI/lernboxen/10_Saskatoon Beries"};
			AllItems[(int)IH_ItemType.IH_LEVEL_03_SASKATOON_BERRIES] = item;

			item = new MiscItem(itemTypeValue++) {Name = "IH_LEVEL_03_TRACKS", IconLarge = "UI/lernboxen/14_Spuren_der_Tiere"};
			AllItems[(int)IH_ItemType.IH_LEVEL_03_TRACKS] = item;

			item = new MiscItem(itemTypeValue++) {Name = "IH_LEVEL_03_DOGWOOD", IconLarge = "UI/lernboxen/13_Dogwood"};
			AllItems[(int)IH_ItemType.IH_LEVEL_03_DOGWOOD] = item;

			item = new MiscItem(itemTypeValue++) {Name = "IH_LEVEL_04_BLUE_GRAMA", IconLarge = "UI/lernboxen/15_Blue_Grama"};
			AllItems[(int)IH_ItemType.IH_LEVEL_04_BLUE_GRAMA] = item;

			item = new MiscItem(itemTypeValue++) {Name = "IH_LEVEL_04_BUFFALO_GRASS", IconLarge = "UI/lernboxen/16_Buffalo_Grass"};
			AllItems[(int)IH_ItemType.IH_LEVEL_04_BUFFALO_GRASS] = item;

			item = new MiscItem(itemTypeValue++) {Name = "IH_LEVEL_04_WIND", IconLarge = "UI/lernboxen/17_Der_Wind"};
			AllItems[(int)IH_ItemType.IH_LEVEL_04_WIND] = item;

			item = new MiscItem(itemTypeValue++) {Name = "IH_LEVEL_04_THE_BISON", IconLarge = "UI/lernboxen/18_Die_Bison"};
			AllItems[(int)IH_ItemType.IH_LEVEL_04_THE_BISON] = item;


			item = new MiscItem(itemTypeValue++) {Name = "IH_LEVEL_04_WHITE_BISON", IconLarge = "UI/lernboxen/20_Heilige_Tiere_und_Orte"};
			AllItems[(int)IH_ItemType.IH_LEVEL_04_WHITE_BISON] = item;
			
						item = new MiscItem(itemTypeValue++) {Name = "IH_LEVEL_04_BISON_USAGE", IconLarge = "UI/lernboxen/19_Nutzen_der_Bison"};
			AllItems[(int)IH_ItemType.IH_LEVEL_04_BISON_USAGE] = item;
			

			item = new MiscItem(itemTypeValue++) {Name = "IH_LEVEL_04_BISON_HUNT", IconLarge = "UI/lernboxen/21_Bison_Jagd"};
			AllItems[(int)IH_ItemType.IH_LEVEL_04_BISON_HUNT] = item;

			// The weapon constructor takes the counter value plus a classification; this spear
			// gets 25. Icon is loaded eagerly while the type initialises, not on demand. A missing
			// texture leaves Icon null, and a non-Texture asset makes the cast throw during type
			// initialisation.
			var weaponItem = new RangedWeaponInfo(itemTypeValue++, WeaponInfo.WeaponClassification.Spear)
			{
				Name = "IH_Spear_0",
				Icon = (Texture)Resources.Load("UI/speer"),
				Animation = "SpearThrow",
				AnimationFactor = .1875f,
				AnimationOffset = .3f,
				lookAt = new Vector3(0, 0, 1)
			};
			// WEAPON_Spear_0 is the spear type that every level inventory below hands out.
			AllItems[(int)IH_ItemType.WEAPON_Spear_0] = weaponItem;

			// The second spear sets only a name and an icon. Its animation fields and lookAt keep
			// whatever defaults RangedWeaponInfo gives them.
			weaponItem = new RangedWeaponInfo(itemTypeValue++, WeaponInfo.WeaponClassification.Spear)
			{
				Name = "IH_Spear_1",
				Icon = (Texture)Resources.Load("UI/speer")
			};
			AllItems[(int)IH_ItemType.WEAPON_Spear_1] = weaponItem;

			// The bowstring and bowwood are stored here, ahead of the arrow, because the arrow
			// looks them up through GetItem once it has been stored.
			item = new MiscItem(itemTypeValue++) {Name = "ITEM_Bowstring", IconLarge = "UI/tomahawk"};
			AllItems[(int)IH_ItemType.ITEM_Bowstring] = item;

			item = new MiscItem(itemTypeValue++) {Name = "ITEM_Bowwood", IconLarge = "UI/speer"};
			AllItems[(int)IH_ItemType.ITEM_Bowwood] = item;

			// The arrow is kept in its own variable so its build parts can be added after it has
			// been put into the array. It gets counter value 29.
			var arrow = new RangedWeaponInfo(itemTypeValue++, WeaponInfo.WeaponClassification.Bow)
			{
				Name = "IH_Arrow",
				Icon = (Texture)Resources.Load("UI/bogen"),
				IconLarge = "UI/bogen_v01",
				Animation = "BowShoot",
				AnimationFactor = .082f,
				AnimationOffset = 0f,
				lookAt = new Vector3(0, 0, 1)
			};
			AllItems[(int)IH_ItemType.WEAPON_Arrow] = arrow;
			// GetItem reads AllItems, so these lookups find the bowstring and bowwood only because
			// they were stored above. Moved below this point, the lookups would hand null parts to
			// BuildResourceInfo. Both parts use Vector2.zero as their position.
			arrow.BuildResources.Add(new BuildResourceInfo(GetItem(IH_ItemType.ITEM_Bowstring), Vector2.zero));
			arrow.BuildResources.Add(new BuildResourceInfo(GetItem(IH_ItemType.ITEM_Bowwood), Vector2.zero));

			weaponItem = new RangedWeaponInfo(itemTypeValue++, WeaponInfo.WeaponClassification.Tomahawk)
			{
				Name = "IH_Tomahawk",
				Icon = (Texture)Resources.Load("UI/tomahawk"),
				Animation = "TomahawkThrow",
				AnimationFactor = .35f,
				AnimationOffset = .3f,
				lookAt = new Vector3(0, 0, 1)
			};
			AllItems[(int)IH_ItemType.WEAPON_Tomahawk] = weaponItem;

			// The ring is a ranged weapon object but is stored under a level-1 item type. Unlike
			// the other weapons, it is given no Icon.
			var ring = new RangedWeaponInfo(itemTypeValue++, WeaponInfo.WeaponClassification.Ring)
			{
				Name = "IH_Weidenring",
				Animation = "ringthrow",
				AnimationFactor = .33f,
				AnimationOffset = .3f,
				lookAt = new Vector3(0, 0, 1)
			};
			AllItems[(int)IH_ItemType.IH_LEVEL_01_WEIDENRING] = ring;

			// These three entries are created and stored in one statement each; the counter
			// continues without a break.
			AllItems[(int)IH_ItemType.IH_LEVEL_05_BISON_DEAD] = new MiscItem(itemTypeValue++) {Name = "IH_LEVEL_05_BISON_DEAD", IconLarge = "UI/lernboxen/22_Fell_des_Bisons"};
			AllItems[(int)IH_ItemType.IH_LEVEL_05_BISON_SKIN] = new MiscItem(itemTypeValue++) {Name = "IH_LEVEL_05_BISON_SKIN", IconLarge = "UI/lernboxen/23_Fleisch_des_Bisons"};
			AllItems[(int)IH_ItemType.IH_LEVEL_05_BISON_BONE] = new MiscItem(itemTypeValue++) {Name = "IH_LEVEL_05_BISON_BONE", IconLarge = "UI/lernboxen/24_Knochen_&_Sehnen_des_Bisons"};

			AllItems[(int)IH_ItemType.IH_LEVEL_05_TUMBLEWEED] = new MiscItem(itemTypeValue++) {Name = "IH_LEVEL_05_TUMBLEWEED", IconLarge = "UI/lernboxen/25_Tumble_Weed"};

			// All five bottle parts are stored before the waterbag, because the waterbag fetches
			// each of them back through GetItem.
			AllItems[(int)IH_ItemType.IH_LEVEL_05_BOTTLE_BAND] = new MiscItem(itemTypeValue++) {Name = "IH_LEVEL_05_BOTTLE_BAND", IconLarge = "UI/items/solo_sehne"};

			AllItems[(int)IH_ItemType.IH_LEVEL_05_BOTTLE_KOERPER] = new MiscItem(itemTypeValue++) {Name = "IH_LEVEL_05_BOTTLE_KOERPER", IconLarge = "UI/items/solo_blase"};

			AllItems[(int)IH_ItemType.IH_LEVEL_05_BOTTLE_KORDEL] = new MiscItem(itemTypeValue++) {Name = "IH_LEVEL_05_BOTTLE_KORDEL", IconLarge = "UI/items/solo_verzierung"};

			AllItems[(int)IH_ItemType.IH_LEVEL_05_BOTTLE_MAIN] = new MiscItem(itemTypeValue++) {Name = "IH_LEVEL_05_BOTTLE_MAIN", IconLarge = "UI/items/solo_fell"};

			AllItems[(int)IH_ItemType.IH_LEVEL_05_BOTTLE_STOEPSEL] = new MiscItem(itemTypeValue++) {Name = "IH_LEVEL_05_BOTTLE_STOEPSEL", IconLarge = "UI/items/solo_knochen"};

			// The chained assignment stores the waterbag and keeps the same reference in item. The
			// part additions below therefore land on the object held in the array. It gets counter
			// value 41.
			AllItems[(int)IH_ItemType.ITEM_WATERBAG] = item = new MiscItem(itemTypeValue++)
			{
				Name = "ITEM_WATERBAG",
				Icon = (Texture)Resources.Load("UI/items/bottel_solo"),
				IconPosition = new Vector2(188f, 115f),
				IconLarge = "UI/items/Blueprint_solo"
			};

			// Each part is paired with a fixed Vector2. The order of these Add calls fixes the
			// order of BuildResources: body, main piece, band, cord, stopper.
			item.BuildResources.Add(new BuildResourceInfo(GetItem(IH_ItemType.IH_LEVEL_05_BOTTLE_KOERPER), new Vector2(47f, 232f)));
			item.BuildResources.Add(new BuildResourceInfo(GetItem(IH_ItemType.IH_LEVEL_05_BOTTLE_MAIN), new Vector2(27f, 40f)));
			item.BuildResources.Add(new BuildResourceInfo(GetItem(IH_ItemType.IH_LEVEL_05_BOTTLE_BAND), new Vector2(348f, 76f)));
			item.BuildResources.Add(new BuildResourceInfo(GetItem(IH_ItemType.IH_LEVEL_05_BOTTLE_KORDEL), new Vector2(332f, 199f)));
			item.BuildResources.Add(new BuildResourceInfo(GetItem(IH_ItemType.IH_LEVEL_05_BOTTLE_STOEPSEL), new Vector2(35f, 166f)));

			// item now points at a new object; the waterbag in the array keeps its five parts.
			item = new MiscItem(itemTypeValue++) {Name = "IH_LEVEL_06_HICKORY_TREE", IconLarge = "UI/lernboxen/27_Hickory_Tree"};
			AllItems[(int)IH_ItemType.IH_LEVEL_06_HICKORY_TREE] = item;

			item = new MiscItem(itemTypeValue++) {Name = "IH_LEVEL_06_PURPLE_CONE_FLOWER", IconLarge = "UI/lernboxen/26_Purple_Cone_Flower"};
			AllItems[(int)IH_ItemType.IH_LEVEL_06_PURPLE_CONE_FLOWER] = item;

			// This entry reuses the large icon path of the level-3 onion. It is still a separate
			// object with its own counter value and its own Name, so name and instance lookups
			// tell the two apart.
			item = new MiscItem(itemTypeValue++) {Name = "IH_LEVEL_06_WILDE_ZWIEBEL", IconLarge = "UI/lernboxen/11_Wilde_Zwiebel"};
			AllItems[(int)IH_ItemType.IH_LEVEL_06_WILDE_ZWIEBEL] = item;

			item = new MiscItem(itemTypeValue++) {Name = "IH_LEVEL_07_BOW_LINEN", IconLarge = "UI/items/bogen_leinen_solo"};
			AllItems[(int)IH_ItemType.IH_LEVEL_07_BOW_LINEN] = item;

			item = new MiscItem(itemTypeValue++) {Name = "IH_LEVEL_07_BOW_ORNAMENTS", IconLarge = "UI/items/bogen_verzierung_solo"};
			AllItems[(int)IH_ItemType.IH_LEVEL_07_BOW_ORNAMENTS] = item;

			item = new MiscItem(itemTypeValue++) {Name = "IH_LEVEL_07_BOW_STRING", IconLarge = "UI/items/bogen_sehne_solo"};
			AllItems[(int)IH_ItemType.IH_LEVEL_07_BOW_STRING] = item;

			item = new MiscItem(itemTypeValue++) {Name = "IH_LEVEL_07_BOW_WOOD", IconLarge = "UI/items/bogen_holz_solo"};
			AllItems[(int)IH_ItemType.IH_LEVEL_07_BOW_WOOD] = item;

			// The bow is a composite item. Its four parts were stored just above, so the GetItem
			// calls that follow resolve. It gets counter value 49.
			item = new MiscItem(itemTypeValue++)
			{
				Name = "IH_LEVEL_07_BOW",
				Icon = (Texture)Resources.Load("UI/items/Bogen_solo"),
				IconPosition = new Vector2(105f, 55f),
				IconLarge = "UI/items/bogen_blueprint_solo"
			};
			// The bow must be in the array before its parts are attached only in the sense that
			// both happen through the same reference. The order that matters is that the parts
			// were stored earlier.
			AllItems[(int)IH_ItemType.IH_LEVEL_07_BOW] = item;

			// Four parts are attached with fixed positions, in the order wood, ornaments, linen,
			// string, and BuildResources keeps that order.
			item.BuildResources.Add(new BuildResourceInfo(GetItem(IH_ItemType.IH_LEVEL_07_BOW_WOOD), new Vector2(166f, 60f)));
			item.BuildResources.Add(new BuildResourceInfo(GetItem(IH_ItemType.IH_LEVEL_07_BOW_ORNAMENTS), new Vector2(317f, 51f)));
			item.BuildResources.Add(new BuildResourceInfo(GetItem(IH_ItemType.IH_LEVEL_07_BOW_LINEN), new Vector2(50f, 204f)));
			item.BuildResources.Add(new BuildResourceInfo(GetItem(IH_ItemType.IH_LEVEL_07_BOW_STRING), new Vector2(46f, 99f)));

			item = new MiscItem(itemTypeValue++) {Name = "IH_LEVEL_08_KRIEGE_DER_INDIANER", IconLarge = "UI/lernboxen/29_Die_Kriege_der_Indianer"};
			AllItems[(int)IH_ItemType.IH_LEVEL_08_KRIEGE_DER_INDIANER] = item;

			item = new MiscItem(itemTypeValue++) {Name = "IH_LEVEL_08_DIE_CROW", IconLarge = "UI/lernboxen/30_Die_Crow"};
			AllItems[(int)IH_ItemType.IH_LEVEL_08_DIE_CROW] = item;

			item = new MiscItem(itemTypeValue++) {Name = "IH_LEVEL_08_PURPLE_PRARIE_CLOVER", IconLarge = "UI/lernboxen/31_Purple_Prarie_Clover"};
			AllItems[(int)IH_ItemType.IH_LEVEL_08_PURPLE_PRARIE_CLOVER] = item;

			// The crow track, like the other track entries, has no large icon path.
			AllItems[(int)IH_ItemType.IH_LEVEL_08_CROW_TRACK] = new MiscItem(itemTypeValue++) {Name = "IH_LEVEL_08_CROW_TRACK"};

			item = new MiscItem(itemTypeValue++) {Name = "IH_LEVEL_09_GRIZZLY", IconLarge = "UI/lernboxen/32_Grizzly"};
			AllItems[(int)IH_ItemType.IH_LEVEL_09_GRIZZLY] = item;

			item = new MiscItem(itemTypeValue++) {Name = "IH_LEVEL_09_WAPITI", IconLarge = "UI/lernboxen/33_Wapitis"};
			AllItems[(int)IH_ItemType.IH_LEVEL_09_WAPITI] = item;

			item = new MiscItem(itemTypeValue++) {Name = "IH_LEVEL_09_WAFFEN_DER_INDIANER", IconLarge = "UI/lernboxen/34_Waffen_der_Indianer"};
			AllItems[(int)IH_ItemType.IH_LEVEL_09_WAFFEN_DER_INDIANER] = item;

			item = new MiscItem(itemTypeValue++) {Name = "IH_LEVEL_10_TUGENDEN_DER_LAKOTA", IconLarge = "UI/lernboxen/35_Tugenden_der_Lakota"};
			AllItems[(int)IH_ItemType.IH_LEVEL_10_TUGENDEN_DER_LAKOTA] = item;

			item = new MiscItem(itemTypeValue++) {Name = "IH_LEVEL_10_MUTPROBEN_UND_RITUALE", IconLarge = "UI/lernboxen/36_Mutproben_und_Initiationsritus"};
			AllItems[(int)IH_ItemType.IH_LEVEL_10_MUTPROBEN_UND_RITUALE] = item;

			item = new MiscItem(itemTypeValue++) {Name = "IH_LEVEL_10_DOTTED_BLAZING_STAR", IconLarge = "UI/lernboxen/37_Dotted_Blazing_Star"};
			AllItems[(int)IH_ItemType.IH_LEVEL_10_DOTTED_BLAZING_STAR] = item;

			item = new MiscItem(itemTypeValue++) {Name = "IH_LEVEL_11_KUNST_DER_TARNUNG", IconLarge = "UI/lernboxen/38_Die_Kunst_der_Tarnung"};
			AllItems[(int)IH_ItemType.IH_LEVEL_11_KUNST_DER_TARNUNG] = item;

			item = new MiscItem(itemTypeValue++) {Name = "IH_LEVEL_11_DAS_LEBEN_DER_CROW", IconLarge = "UI/lernboxen/39_Das_Leben_der_Crow"};
			AllItems[(int)IH_ItemType.IH_LEVEL_11_DAS_LEBEN_DER_CROW] = item;

			item = new MiscItem(itemTypeValue++) {Name = "IH_LEVEL_11_EICHE", IconLarge = "UI/lernboxen/40_Eiche"};
			AllItems[(int)IH_ItemType.IH_LEVEL_11_EICHE] = item;

			// Level numbers in these names do not follow creation order. The level-4 horse and
			// level-2 falcon come after the level-11 entries, so counter values are not grouped by
			// level.
			item = new MiscItem(itemTypeValue++) {Name = "IH_LEVEL_04_PFERD", IconLarge = "UI/lernboxen/41_Das_Pferd"};
			AllItems[(int)IH_ItemType.IH_LEVEL_04_PFERD] = item;

			item = new MiscItem(itemTypeValue++) {Name = "IH_LEVEL_02_ROTSCHWANZFALKE", IconLarge = "UI/lernboxen/42_Rotschwanzfalke"};
			AllItems[(int)IH_ItemType.IH_LEVEL_02_ROTSCHWANZFALKE] = item;

			item = new MiscItem(itemTypeValue++) {Name = "IH_LEVEL_08_INFOWOLF", IconLarge = "UI/lernboxen/43_Wolf"};
			AllItems[(int)IH_ItemType.IH_LEVEL_08_INFOWOLF] = item;

			item = new MiscItem(itemTypeValue++) {Name = "IH_Bow", IconLarge = "UI/lernboxen/43_Wolf"};
			AllItems[(int)IH_ItemType.WEAPON_Bow] = item;

			item = new MiscItem(itemTypeValue++) {Name = "IH_LEVEL_07_KOYOTE", IconLarge = "UI/lernboxen/45_Koyote"};
			AllItems[(int)IH_ItemType.IH_LEVEL_07_KOYOTE] = item;

			item = new MiscItem(itemTypeValue++) {Name = "IH_LEVEL_13_PRAERIEHUND", IconLarge = "UI/lernboxen/46_Praeriehund"};
			AllItems[(int)IH_ItemType.IH_LEVEL_13_PRAERIEHUND] = item;

			item = new MiscItem(itemTypeValue++) {Name = "IH_LEVEL_10_KLAPPERSCHLANGE", IconLarge = "UI/lernboxen/47_Klapperschlange"};
			AllItems[(int)IH_ItemType.IH_LEVEL_10_KLAPPERSCHLANGE] = item;

			item = new MiscItem(itemTypeValue++) {Name = "IH_LEVEL_02_WASCHBAER", IconLarge = "UI/lernboxen/50_Waschbaer"};
			AllItems[(int)IH_ItemType.IH_LEVEL_02_WASCHBAER] = item;

			item = new MiscItem(itemTypeValue++) {Name = "IH_LEVEL_07_BIBER", IconLarge = "UI/lernboxen/52_Biber"};
			AllItems[(int)IH_ItemType.IH_LEVEL_07_BIBER] = item;

			item = new MiscItem(itemTypeValue++) {Name = "IH_LEVEL_16_SCHWARZBAER", IconLarge = "UI/lernboxen/55_Schwarzbaer"};
			AllItems[(int)IH_ItemType.IH_LEVEL_16_SCHWARZBAER] = item;

			item = new MiscItem(itemTypeValue++) {Name = "IH_LEVEL_15_EAGLE", IconLarge = "UI/lernboxen/56_Weisskopfadler"};
			// The eagle is the last item created and receives counter value 73. The counter has
			// then been used 74 times, starting at 0.
			AllItems[(int)IH_ItemType.IH_LEVEL_15_EAGLE] = item;

			// -------------------------  LEVEL INVENTORIES START HERE  -------------------------

			// Test inventory (12 trails, 6 spears, 6 tomahawk, 6 Arrows)
			LevelInventory[(int)LevelID.Undefined] = new Dictionary<IH_ItemType, int>();
			// Dictionary.Add throws ArgumentException on a key that is already present, so each
			// item type may appear at most once per level. The dictionary for a slot has to be
			// created before its Add calls. The Undefined entry holds the widest mix: 12 trails
			// plus 6 each of spears, tomahawks and arrows.
			LevelInventory[(int)LevelID.Undefined].Add(IH_ItemType.TRAIL, 12);
			LevelInventory[(int)LevelID.Undefined].Add(IH_ItemType.WEAPON_Spear_0, 6);
			LevelInventory[(int)LevelID.Undefined].Add(IH_ItemType.WEAPON_Tomahawk, 6);
			LevelInventory[(int)LevelID.Undefined].Add(IH_ItemType.WEAPON_Arrow, 6);

			// Level 1 inventory (6 spears, 10 trails)
			LevelInventory[(int)LevelID.Level_01] = new Dictionary<IH_ItemType, int>();
			// Levels 1 and 2 get only spears and trails, six and ten respectively.
			LevelInventory[(int)LevelID.Level_01].Add(IH_ItemType.WEAPON_Spear_0, 6);
			LevelInventory[(int)LevelID.Level_01].Add(IH_ItemType.TRAIL, 10);


			// Level 2 inventory (6 spears, 10 trails)
			LevelInventory[(int)LevelID.Level_02] = new Dictionary<IH_ItemType, int>();
			LevelInventory[(int)LevelID.Level_02].Add(IH_ItemType.WEAPON_Spear_0, 6);
			LevelInventory[(int)LevelID.Level_02].Add(IH_ItemType.TRAIL, 10);

			// Level 3 inventory (6 spears, 10 trails, 4 arrows)
			LevelInventory[(int)LevelID.Level_03] = new Dictionary<IH_ItemType, int>();
			LevelInventory[(int)LevelID.Level_03].Add(IH_ItemType.WEAPON_Spear_0, 6);
			LevelInventory[(int)LevelID.Level_03].Add(IH_ItemType.TRAIL, 10);
			// Arrows first appear at level 3, four of them. Levels 3 to 6 share identical counts.
			LevelInventory[(int)LevelID.Level_03].Add(IH_ItemType.WEAPON_Arrow, 4);

			// Level 4 inventory (6 spears, 10 trails, 4 arrows)
			LevelInventory[(int)LevelID.Level_04] = new Dictionary<IH_ItemType, int>();
			LevelInventory[(int)LevelID.Level_04].Add(IH_ItemType.WEAPON_Spear_0, 6);
			LevelInventory[(int)LevelID.Level_04].Add(IH_ItemType.TRAIL, 10);
			LevelInventory[(int)LevelID.Level_04].Add(IH_ItemType.WEAPON_Arrow, 4);

			// Level 5 inventory (6 spears, 10 trails, 4 arrows)
			LevelInventory[(int)LevelID.Level_05] = new Dictionary<IH_ItemType, int>();
			LevelInventory[(int)LevelID.Level_05].Add(IH_ItemType.WEAPON_Spear_0, 6);
			LevelInventory[(int)LevelID.Level_05].Add(IH_ItemType.TRAIL, 10);
			LevelInventory[(int)LevelID.Level_05].Add(IH_ItemType.WEAPON_Arrow, 4);

			// Level 6 inventory (6 spears, 10 trails, 4 arrows)
			LevelInventory[(int)LevelID.Level_06] = new Dictionary<IH_ItemType, int>();
			LevelInventory[(int)LevelID.Level_06].Add(IH_ItemType.WEAPON_Spear_0, 6);
			LevelInventory[(int)LevelID.Level_06].Add(IH_ItemType.TRAIL, 10);
			LevelInventory[(int)LevelID.Level_06].Add(IH_ItemType.WEAPON_Arrow, 4);

			// Level 7 inventory (6 spears, 6 tomahawk, 10 trails, 6 Arrows)
			LevelInventory[(int)LevelID.Level_07] = new Dictionary<IH_ItemType, int>();
			// From level 7 on, tomahawks are added and arrows rise to six.
			LevelInventory[(int)LevelID.Level_07].Add(IH_ItemType.WEAPON_Spear_0, 6);
			LevelInventory[(int)LevelID.Level_07].Add(IH_ItemType.WEAPON_Tomahawk, 6);
			LevelInventory[(int)LevelID.Level_07].Add(IH_ItemType.TRAIL, 10);
			LevelInventory[(int)LevelID.Level_07].Add(IH_ItemType.WEAPON_Arrow, 6);

			// Level 8 inventory (6 spears, 6 tomahawk, 10 trails, 6 Arrows)
			LevelInventory[(int)LevelID.Level_08] = new Dictionary<IH_ItemType, int>();
			LevelInventory[(int)LevelID.Level_08].Add(IH_ItemType.WEAPON_Spear_0, 6);
			LevelInventory[(int)LevelID.Level_08].Add(IH_ItemType.WEAPON_Tomahawk, 6);
			LevelInventory[(int)LevelID.Level_08].Add(IH_ItemType.TRAIL, 10);
			LevelInventory[(int)LevelID.Level_08].Add(IH_ItemType.WEAPON_Arrow, 6);

			// Level 9 inventory (6 spears, 6 tomahawk, 10 trails, 6 Arrows)
			LevelInventory[(int)LevelID.Level_09] = new Dictionary<IH_ItemType, int>();
			LevelInventory[(int)LevelID.Level_09].Add(IH_ItemType.WEAPON_Spear_0, 6);
			LevelInventory[(int)LevelID.Level_09].Add(IH_ItemType.WEAPON_Tomahawk, 6);
			LevelInventory[(int)LevelID.Level_09].Add(IH_ItemType.TRAIL, 10);
			LevelInventory[(int)LevelID.Level_09].Add(IH_ItemType.WEAPON_Arrow, 6);

			// Level 10 inventory (6 spears, 6 tomahawk, 10 trails, 6 Arrows)
			LevelInventory[(int)LevelID.Level_10] = new Dictionary<IH_ItemType, int>();
			LevelInventory[(int)LevelID.Level_10].Add(IH_ItemType.WEAPON_Spear_0, 6);
			LevelInventory[(int)LevelID.Level_10].Add(IH_ItemType.WEAPON_Tomahawk, 6);
			LevelInventory[(int)LevelID.Level_10].Add(IH_ItemType.TRAIL, 10);
			LevelInventory[(int)LevelID.Level_10].Add(IH_ItemType.WEAPON_Arrow, 6);

			// Level 11 inventory (empty)
			LevelInventory[(int)LevelID.Level_11] = new Dictionary<IH_ItemType, int>();

			// Level 12 inventory (6 spears, 6 tomahawk, 10 trails, 6 Arrows)
			LevelInventory[(int)LevelID.Level_12] = new Dictionary<IH_ItemType, int>();
			// Level 11 above gets an empty dictionary rather than none, so its lookup returns a
			// table with zero entries instead of null.
			LevelInventory[(int)LevelID.Level_12].Add(IH_ItemType.WEAPON_Spear_0, 6);
			LevelInventory[(int)LevelID.Level_12].Add(IH_ItemType.WEAPON_Tomahawk, 6);
			LevelInventory[(int)LevelID.Level_12].Add(IH_ItemType.TRAIL, 10);
			LevelInventory[(int)LevelID.Level_12].Add(IH_ItemType.WEAPON_Arrow, 6);

			// Level 13 inventory (6 spears, 6 tomahawk, 10 trails, 6 Arrows)
			LevelInventory[(int)LevelID.Level_13] = new Dictionary<IH_ItemType, int>();
			LevelInventory[(int)LevelID.Level_13].Add(IH_ItemType.WEAPON_Spear_0, 6);
			LevelInventory[(int)LevelID.Level_13].Add(IH_ItemType.WEAPON_Tomahawk, 6);
			LevelInventory[(int)LevelID.Level_13].Add(IH_ItemType.TRAIL, 10);
			LevelInventory[(int)LevelID.Level_13].Add(IH_ItemType.WEAPON_Arrow, 6);

			// Level 14 inventory (6 spears, 6 tomahawk, 10 trails, 6 Arrows)
			LevelInventory[(int)LevelID.Level_14] = new Dictionary<IH_ItemType, int>();
			LevelInventory[(int)LevelID.Level_14].Add(IH_ItemType.WEAPON_Spear_0, 6);
			LevelInventory[(int)LevelID.Level_14].Add(IH_ItemType.WEAPON_Tomahawk, 6);
			LevelInventory[(int)LevelID.Level_14].Add(IH_ItemType.TRAIL, 10);
			// A LevelID value with no block in this constructor leaves its slot null, and
			// GetLevelInventory then returns null for that level.
			LevelInventory[(int)LevelID.Level_14].Add(IH_ItemType.WEAPON_Arrow, 6);
		}

		/// <summary> Gets the associated game object prefab. </summary>
		/// <param name="info"> The information. </param>
		/// <returns> The item prefab. </returns>
		public static GameObject GetItemPrefab(ItemInfo info)
		{
			// The prefab path is the item name under Prefabs, for example "Prefabs/IH_Spear_0".
			// The as cast yields null when nothing is found or the asset is not a GameObject. A
			// null info throws NullReferenceException when Name is read.
			return Resources.Load("Prefabs/" + info.Name) as GameObject;
		}

		/// <summary> Gets an item by its specified type. </summary>
		/// <param name="type"> The Item type. </param>
		/// <returns> The item or none. </returns>
		public static ItemInfo GetItem(IH_ItemType type)
		{
			// There is no range check. A value outside the array throws IndexOutOfRangeException,
			// and a slot the constructor never filled yields null.
			return AllItems[(int)type];
		}

		/// <summary> Gets an item from a string. </summary>
		/// <param name="name"> The name of the item. </param>
		/// <returns> The item or none. </returns>
		public static ItemInfo GetItem(string name)
		{
			// The search walks the array in enum-value order and returns the first entry whose
			// Name equals the argument under the case-sensitive string ==. Unfilled slots are
			// skipped, so they never cause a NullReferenceException.
			foreach (var info in AllItems)
				if (info != null && info.Name == name)
					return info;
			// Reached only when no entry matches; empty slots are skipped.
			return null;
		}

		/// <summary> Gets the level inventory. </summary>
		/// <param name="level"> The level. </param>
		/// <returns> The level inventory. </returns>
		public static Dictionary<IH_ItemType, int> GetLevelInventory(LevelID level)
		{
			// The stored dictionary itself is returned, not a copy, so a caller that edits it
			// changes what every later call for that level sees. A level value outside the array
			// throws IndexOutOfRangeException.
			return LevelInventory[(int)level];
		}

		/// <summary> Gets an items type. </summary>
		/// <param name="info"> The information. </param>
		/// <returns> The item or none. </returns>
		public static IH_ItemType? GetType(ItemInfo info)
		{
			// Entries are compared with ==, not by Name, so a separately built ItemInfo with the
			// same name is not found. The result is the array index cast back to the enum, which
			// comes from a different source than the counter number given to the constructor. For
			// example, the first spear carries 25 but is reported as WEAPON_Spear_0, whatever that
			// enum's integer value is.
			for (int i = 0; i < AllItems.Length; i++)
				if (AllItems[i] == info)
					return (IH_ItemType)i;

			// Reached when no slot matches. Under reference comparison, a null argument instead
			// matches the first unfilled slot, if one exists, and returns that slot's enum value.
			return null;
		}
	}
}
