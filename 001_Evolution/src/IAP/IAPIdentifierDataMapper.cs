/*
 * Builds a table once that maps each IAPIdentifier value to the product string configured for the
 * current version, and answers lookups in both directions. The static constructor loads the
 * "config" text resource and decodes it without its byte-order mark. It then parses the text as
 * XML, reads the Version element, and fills the shared Hashtable through
 * GetIdentifierStringForVersion. Later methods only read that table, except
 * getWeaponIdentifierFromWeaponIdentifier, which compares enum member names instead. An exception
 * in the static constructor makes every later use of the class fail.
 */
using UnityEngine;
using System.Xml;
using System.Collections;
using System.IO;
using System;
using Evolution.IndianHunter.Types;
using Evolution.Components.Character;

namespace Evolution.IAP
{
    public static class IAPIdentifierDataMapper
    {
        /// <summary>
        /// Keys are boxed IAPIdentifier values and values are product strings. An item missing from
        /// the config is stored as the literal text "null", while an enum member without a line in
        /// the constructor has no key at all.
        /// </summary>
        static Hashtable _mappingTable;
		
        /// <summary>
        /// Runs before the first use of any member. Each line pairs an enum member with a
        /// hand-typed name that must equal the config's name attribute exactly. A new enum member
        /// needs its own line here, or stringIdentifierFromIAPIdentifier returns null for it.
        /// </summary>
        static IAPIdentifierDataMapper()
        {
            _mappingTable = new Hashtable();
			
            // A missing resource leaves textAsset null, and reading its bytes in the next step
            // then throws.
            var textAsset = (TextAsset)Resources.Load("config", typeof(TextAsset));
			
            var document = new XmlDocument();
            document.LoadXml(GetTextWithoutBOM(textAsset));
			
            // get the current configured version
            var version = GetVersionFromConfig(document);
			
            _mappingTable[IAPIdentifier.UpgradeIndianSneakAbility] = GetIdentifierStringForVersion("UpgradeIndianSneakAbility", version, document);
            _mappingTable[IAPIdentifier.UpgradeIndianEyeSightAbility] = GetIdentifierStringForVersion("UpgradeIndianEyeSightAbility", version, document);
            _mappingTable[IAPIdentifier.UpgradeIndianRunAbility] = GetIdentifierStringForVersion("UpgradeIndianRunAbility", version, document);
            _mappingTable[IAPIdentifier.UpgradeItemConstructionSpeed] = GetIdentifierStringForVersion("UpgradeItemConstructionSpeed", version, document);
            _mappingTable[IAPIdentifier.UpgradeLearningBoxScoring] = GetIdentifierStringForVersion("UpgradeLearningBoxScoring", version, document);
            _mappingTable[IAPIdentifier.UpgradeToNoiseReductionWhenSteppingOnItems] = GetIdentifierStringForVersion("UpgradeToNoiseReductionWhenSteppingOnItems", version, document);
			
            _mappingTable[IAPIdentifier.UpgradeToInfiniteSpearCount] = GetIdentifierStringForVersion("UpgradeToInfiniteSpearCount", version, document);
            _mappingTable[IAPIdentifier.UpgradeToInfiniteArrowCount] = GetIdentifierStringForVersion("UpgradeToInfiniteArrowCount", version, document);
            _mappingTable[IAPIdentifier.UpgradeToInfiniteTomahawksCount] = GetIdentifierStringForVersion("UpgradeToInfiniteTomahawksCount", version, document);
            _mappingTable[IAPIdentifier.UpgradeToInfiniteTrails] = GetIdentifierStringForVersion("UpgradeToInfiniteTrails", version, document);
            _mappingTable[IAPIdentifier.UpgradeArrowFlightDistance] = GetIdentifierStringForVersion("UpgradeArrowFlightDistance", version, document);
            _mappingTable[IAPIdentifier.UpgradeArrowWindImmunity] = GetIdentifierStringForVersion("UpgradeArrowWindImmunity", version, document);
			
            _mappingTable[IAPIdentifier.Riding] = GetIdentifierStringForVersion("Riding", version, document);
			
            _mappingTable[IAPIdentifier.Jumping] = GetIdentifierStringForVersion("Jumping", version, document);
			
            _mappingTable[IAPIdentifier.CombatRiding] = GetIdentifierStringForVersion("CombatRiding", version, document);
            _mappingTable[IAPIdentifier.UpgradeSpiritAnimal] = GetIdentifierStringForVersion("UpgradeSpiritAnimal", version, document);
			
            _mappingTable[IAPIdentifier.Spear1] = GetIdentifierStringForVersion("Spear1", version, document);
            _mappingTable[IAPIdentifier.Spear2] = GetIdentifierStringForVersion("Spear2", version, document);
            _mappingTable[IAPIdentifier.Spear3] = GetIdentifierStringForVersion("Spear3", version, document);
            _mappingTable[IAPIdentifier.Spear4] = GetIdentifierStringForVersion("Spear4", version, document);
            _mappingTable[IAPIdentifier.Spear5] = GetIdentifierStringForVersion("Spear5", version, document);
            _mappingTable[IAPIdentifier.Spear6] = GetIdentifierStringForVersion("Spear6", version, document);
            _mappingTable[IAPIdentifier.Spear7] = GetIdentifierStringForVersion("Spear7", version, document);
            _mappingTable[IAPIdentifier.Spear8] = GetIdentifierStringForVersion("Spear8", version, document);
            _mappingTable[IAPIdentifier.Spear9] = GetIdentifierStringForVersion("Spear9", version, document);
            _mappingTable[IAPIdentifier.Spear10] = GetIdentifierStringForVersion("Spear10", version, document);
			
            _mappingTable[IAPIdentifier.Tomahawk1] = GetIdentifierStringForVersion("Tomahawk1", version, document);
            _mappingTable[IAPIdentifier.Tomahawk2] = GetIdentifierStringForVersion("Tomahawk2", version, document);
            _mappingTable[IAPIdentifier.Tomahawk3] = GetIdentifierStringForVersion("Tomahawk3", version, document);
            _mappingTable[IAPIdentifier.Tomahawk4] = GetIdentifierStringForVersion("Tomahawk4", version, document);
            _mappingTable[IAPIdentifier.Tomahawk5] = GetIdentifierStringForVersion("Tomahawk5", version, document);
            _mappingTable[IAPIdentifier.Tomahawk6] = GetIdentifierStringForVersion("Tomahawk6", version, document);
            _mappingTable[IAPIdentifier.Tomahawk7] = GetIdentifierStringForVersion("Tomahawk7", version, document);
            _mappingTable[IAPIdentifier.Tomahawk8] = GetIdentifierStringForVersion("Tomahawk8", version, document);
            _mappingTable[IAPIdentifier.Tomahawk9] = GetIdentifierStringForVersion("Tomahawk9", version, document);
            _mappingTable[IAPIdentifier.Tomahawk10] = GetIdentifierStringForVersion("Tomahawk10", version, document);
			
            _mappingTable[IAPIdentifier.Bow1] = GetIdentifierStringForVersion("Bow1", version, document);
            _mappingTable[IAPIdentifier.Bow2] = GetIdentifierStringForVersion("Bow2", version, document);
            _mappingTable[IAPIdentifier.Bow3] = GetIdentifierStringForVersion("Bow3", version, document);
            _mappingTable[IAPIdentifier.Bow4] = GetIdentifierStringForVersion("Bow4", version, document);
            _mappingTable[IAPIdentifier.Bow5] = GetIdentifierStringForVersion("Bow5", version, document);
            _mappingTable[IAPIdentifier.Bow6] = GetIdentifierStringForVersion("Bow6", version, document);
            _mappingTable[IAPIdentifier.Bow7] = GetIdentifierStringForVersion("Bow7", version, document);
            _mappingTable[IAPIdentifier.Bow8] = GetIdentifierStringForVersion("Bow8", version, document);
            _mappingTable[IAPIdentifier.Bow9] = GetIdentifierStringForVersion("Bow9", version, document);
            _mappingTable[IAPIdentifier.Bow10] = GetIdentifierStringForVersion("Bow10", version, document);
			
            _mappingTable[IAPIdentifier.Arrow1] = GetIdentifierStringForVersion("Arrow1", version, document);
            _mappingTable[IAPIdentifier.Arrow2] = GetIdentifierStringForVersion("Arrow2", version, document);
            _mappingTable[IAPIdentifier.Arrow3] = GetIdentifierStringForVersion("Arrow3", version, document);
            _mappingTable[IAPIdentifier.Arrow4] = GetIdentifierStringForVersion("Arrow4", version, document);
            _mappingTable[IAPIdentifier.Arrow5] = GetIdentifierStringForVersion("Arrow5", version, document);
			
            _mappingTable[IAPIdentifier.Level13] = GetIdentifierStringForVersion("Level13", version, document);
			
            _mappingTable[IAPIdentifier.ChallengeMap2] = GetIdentifierStringForVersion("ChallengeMap2", version, document);
            _mappingTable[IAPIdentifier.ChallengeMap3] = GetIdentifierStringForVersion("ChallengeMap3", version, document);
			
        }
		
        /// <summary>
        /// Decodes the asset's raw bytes to text. The second StreamReader argument turns on
        /// byte-order-mark detection, so the mark selects the encoding and is consumed rather than
        /// left as a leading character before the XML. Without a mark the reader uses UTF-8.
        /// </summary>
        public static string GetTextWithoutBOM(TextAsset textAsset)
        {
            MemoryStream stream = new MemoryStream(textAsset.bytes);
            StreamReader reader = new StreamReader(stream, true);
			
            string str = reader.ReadToEnd();
			
            reader.Close();
            stream.Close();
			
            return str;
        }
		
        /// <summary>
        /// Returns the text of the first Version element at any depth. When there is none, the text
        /// "No Valid Version" is returned, and it is then used as the per-version child path in
        /// every identifier lookup.
        /// </summary>
        private static string GetVersionFromConfig(XmlDocument document)
        {
            var nav = document.CreateNavigator();
			
            nav.MoveToRoot();
			
            var nodeToRead = nav.SelectSingleNode("//Version");
			
            // For an element node, Value is its concatenated text content, so
            // <Version>abc</Version> yields abc.
            var retStr = nodeToRead == null ? null : nodeToRead.Value;
			
            return retStr == null ? "No Valid Version" : retStr;
        }
		
        /// <summary>
        /// Two-step lookup. It first finds the first IAPIdentifier element whose name attribute
        /// equals ItemName, then evaluates Version relative to it, normally as a child element
        /// name. For "Riding" and a version text V, &lt;IAPIdentifier
        /// name="Riding"&gt;&lt;V&gt;prod&lt;/V&gt;&lt;/IAPIdentifier&gt; yields prod.
        /// </summary>
        public static string GetIdentifierStringForVersion(string ItemName, string Version, XmlDocument document)
        {
			
            var nav = document.CreateNavigator();
            nav.MoveToRoot();
			
            // The attribute comparison is exact and case-sensitive, and only the first match in
            // document order is used.
            var iapIdentifierToRead = nav.SelectSingleNode(string.Concat("//IAPIdentifier[@name = \"", ItemName, "\"]"));
			
            if (iapIdentifierToRead == null) {
                Debug.LogWarning(string.Concat(new object[] {"No IAP-Identifier was found for Item ", ItemName}));
                // Returns the four-letter string "null", not a null reference, so the mapping
                // table stores a non-null placeholder; a warning is logged for each such item.
                return "null";
            }
			
            // The path is evaluated from the matched element, so only what it selects under that
            // element counts.
            var identifierToRead = iapIdentifierToRead.SelectSingleNode(Version);
			
            if (identifierToRead == null) {
                Debug.LogWarning(string.Concat(new object[] {"No IAP-Identifier was found for Item ", ItemName, " in Version: ", Version}));
                return "null";
            }
			
            return identifierToRead.Value;
        }
		
        /// <summary>
        /// Returns every mapped product string, one per table entry, in the Hashtable's unspecified
        /// order. The array may contain duplicates and "null" placeholders, and the method returns
        /// null only when the table itself is null.
        /// </summary>
        public static string[] allProductAvailableIdentifier()
        {
            string[] stringArray = null;
			
            if (_mappingTable != null) {
                stringArray = new string[_mappingTable.Count];
                _mappingTable.Values.CopyTo(stringArray, 0);
            }
			
            return stringArray;
        }
		
        /// <summary>
        /// Lookup keyed by the boxed enum value. A member never added yields null, a member with no
        /// config entry yields "null", and the empty string comes back only when the table is
        /// absent.
        /// </summary>
        public static string stringIdentifierFromIAPIdentifier(IAPIdentifier theIAPIdentifier)
        {
            string str = "";
			
            if (_mappingTable != null) {
                str = (string)_mappingTable[theIAPIdentifier];
            } else {
                Debug.Log("No MappingTableFound in IAPIdentifier");
            }
			
            return str;
        }
		
        /// <summary>
        /// Maps a name to the enum member with that name, ignoring case, so "bow3" gives
        /// IAPIdentifier.Bow3. It compares enum names, not product strings. With no match it
        /// returns the enum's default value, which callers cannot tell apart from a real match on
        /// that member.
        /// </summary>
        public static IAPIdentifier getWeaponIdentifierFromWeaponIdentifier(string WeaponIdentifier)
        {
            IAPIdentifier result = default(IAPIdentifier);
			
            // Walks every value from the default up to NumberOfUpgradePossibilities, so this assumes the enum
            // values are contiguous and that member comes last.
            for (IAPIdentifier identifier = default(IAPIdentifier); identifier < IAPIdentifier.NumberOfUpgradePossibilities; ++identifier) {
                // The loop continues after a hit, so the last matching value is the one kept.
                if (String.Equals(identifier.ToString(), WeaponIdentifier, StringComparison.InvariantCultureIgnoreCase)) {
                    result = identifier;
                    Debug.Log("IAPIdentifier::identifierFromStringfound: " + result);
                }
            }
            return result;
        }
		
        /// <summary>
        /// Reverse lookup from a product string to its enum value, ignoring case, by scanning every
        /// entry. When several identifiers share a string, such as several "null" placeholders, the
        /// one enumerated last in Hashtable order wins. No match returns the enum's default value.
        /// </summary>
        public static IAPIdentifier identifierFromProductKey(string productIdentifierToSearch)
        {
            IAPIdentifier result = default(IAPIdentifier);
			
            foreach (DictionaryEntry entry in _mappingTable) {
                // Unboxes the stored enum key as int, which depends on the enum's underlying type
                // being int. A match casts it back to IAPIdentifier.
                int product = (int)entry.Key;
                string str2 = (string)entry.Value;
				
                if (String.Equals(str2, productIdentifierToSearch, StringComparison.InvariantCultureIgnoreCase)) {
                    result = (IAPIdentifier)product;
                }
            }
			
            return result;
        }
    }
}
