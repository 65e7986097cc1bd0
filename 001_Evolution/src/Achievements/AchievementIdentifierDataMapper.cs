/*
 * Builds a table from AchievementIdentifier values to platform identifier strings read from an XML
 * text resource named "config", and answers lookups against it. The static constructor loads the
 * resource, decodes it with any byte-order mark removed, reads the Version element, then fills one
 * entry per listed enum value. Each value is found by an AchievementIdentifier element whose name
 * attribute matches the enum name, and its string is the text of that element's child named by the
 * version. After that the table is read in three ways: enum to string, string back to enum, and
 * all strings at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using UnityEngine;

namespace Evolution.Achievements
{
	
	
	
	static class AchievementIdentifierDataMapper
	{
		
		/// <summary>
		/// Keyed by AchievementIdentifier with string values; written only by the static
		/// constructor, so the readers below see a fixed set of entries.
		/// </summary>
		private static Hashtable _mappingTable;
		
		public static string GetIdentifierStringForVersion(string ItemName, string Version, XmlDocument document)
		{
			XPathNavigator navigator = document.CreateNavigator();
			
			navigator.MoveToRoot();
			
			XPathNavigator nav = navigator.SelectSingleNode("//AchievementIdentifier[@name = \"" + ItemName + "\"]");
			if(nav == null)
			{
				Debug.LogWarning("No Achievement-Identifier was found for Item " + ItemName);
				IHDebug.Instance.Log("No Achievement-Identifier was found for Item " + ItemName);
				return "null";
			}
			
			XPathNavigator node = nav.SelectSingleNode(Version);
			
			if(node == null)
			{	Debug.LogWarning("No Achievement-Identifier was found for Item " + ItemName + " in Version: " + Version);
				IHDebug.Instance.Log("No Achievement-Identifier was found for Item " + ItemName + " in Version: " + Version);
				return "null";}
			
			// Value is the concatenated text content of the selected node, including that of any
			// descendants.
			return node.Value;
		}
		
		/// <summary>
		/// Version must be read before the lookups because every lookup selects the child named by
		/// it. An enum value without a line here has no entry, so the string lookup yields null for
		/// it.
		/// </summary>
		static AchievementIdentifierDataMapper()
		{
			_mappingTable = new Hashtable();
			
			//Datensatz laden
			
			TextAsset configAsset = (TextAsset)Resources.Load("config",typeof(TextAsset));
			
			// Parse into an XMLDocument
			XmlDocument document = new XmlDocument();
			
			// LoadXml rejects a string that begins with a byte-order mark character, hence the
			// decoding step; if the "config" resource is absent, the cast yields null and reading
			// its bytes throws inside this constructor.
			document.LoadXml(GetTextWithoutBOM(configAsset));
			
			string Version = GetVersionFromConfig(document);
			
			
			
			_mappingTable[AchievementIdentifier.Level_1_Accuracy] = GetIdentifierStringForVersion("Level_1_Accuracy", Version,document);
			_mappingTable[AchievementIdentifier.Level_1_Done] = GetIdentifierStringForVersion("Level_1_Done", Version,document);
			_mappingTable[AchievementIdentifier.Level_2_Bison] = GetIdentifierStringForVersion("Level_2_Bison", Version,document);
			_mappingTable[AchievementIdentifier.Level_2_Onehit] = GetIdentifierStringForVersion("Level_2_Onehit", Version,document);
			_mappingTable[AchievementIdentifier.Level_3_Done] = GetIdentifierStringForVersion("Level_3_Done", Version,document);
			_mappingTable[AchievementIdentifier.Level_5_Learn] = GetIdentifierStringForVersion("Level_5_Learn", Version,document);
			_mappingTable[AchievementIdentifier.Level_5_Waterhose] = GetIdentifierStringForVersion("Level_5_Waterhose", Version,document);
			_mappingTable[AchievementIdentifier.Level_6_Done] = GetIdentifierStringForVersion("Level_6_Done", Version,document);
			_mappingTable[AchievementIdentifier.Level_6_Fullscore] = GetIdentifierStringForVersion("Level_6_Fullscore", Version,document);
			_mappingTable[AchievementIdentifier.Level_7_Done] = GetIdentifierStringForVersion("Level_7_Done", Version,document);
			_mappingTable[AchievementIdentifier.Level_7_Fast_Collect] = GetIdentifierStringForVersion("Level_7_Fast_Collect", Version,document);
			_mappingTable[AchievementIdentifier.Level_7_Koyote_Onehit] = GetIdentifierStringForVersion("Level_7_Koyote_Onehit", Version,document);
			_mappingTable[AchievementIdentifier.Level_8_Done] = GetIdentifierStringForVersion("Level_8_Done", Version,document);
			_mappingTable[AchievementIdentifier.Level_9_Done] = GetIdentifierStringForVersion("Level_9_Done", Version,document);
			_mappingTable[AchievementIdentifier.General_Kill_Bear] = GetIdentifierStringForVersion("General_Kill_Bear", Version,document);
			_mappingTable[AchievementIdentifier.General_Kill_Bison] = GetIdentifierStringForVersion("General_Kill_Bison", Version,document);
			_mappingTable[AchievementIdentifier.General_Kill_Koyote] = GetIdentifierStringForVersion("General_Kill_Koyote", Version,document);
			_mappingTable[AchievementIdentifier.General_Kill_Wolf] = GetIdentifierStringForVersion("General_Kill_Wolf", Version,document);
			_mappingTable[AchievementIdentifier.Level_10_Done] = GetIdentifierStringForVersion("Level_10_Done", Version,document);
			_mappingTable[AchievementIdentifier.Level_10_Fast] = GetIdentifierStringForVersion("Level_10_Fast", Version,document);
			_mappingTable[AchievementIdentifier.Level_11_Done] = GetIdentifierStringForVersion("Level_11_Done", Version,document);
			_mappingTable[AchievementIdentifier.Level_11_Fast] = GetIdentifierStringForVersion("Level_11_Fast", Version,document);

		}
		
		
		/// <summary>
		/// The StreamReader detects the encoding from a leading byte-order mark and consumes that
		/// mark; without one it reads the bytes as UTF-8.
		/// </summary>
		public static string GetTextWithoutBOM(TextAsset textAsset)    {
			MemoryStream mem = new MemoryStream(textAsset.bytes);
			StreamReader reader = new StreamReader(mem, true);    
			string text = reader.ReadToEnd();
			reader.Close();
			mem.Close();
			
			return text;
		}
		
		private static string GetVersionFromConfig(XmlDocument document)
		{
			
			XPathNavigator navigator = document.CreateNavigator();
			
			navigator.MoveToRoot();
			
			XPathNavigator node = navigator.SelectSingleNode("//Version");
			// Uses the first Version element anywhere in the document; when none exists the text
			// "No Valid Version" is returned in its place.
			string returnvalue = node == null ? null : node.Value;
			
			return returnvalue == null? "No Valid Version": returnvalue;
		}

		/// <summary>
		/// Array order follows Hashtable enumeration, not the order of insertion, and repeated
		/// strings such as several "null" entries all appear.
		/// </summary>
		public static string[] allProductAvailableIdentifier()
		{
			string[] returnArray = null;
			
			if (_mappingTable != null) {
				returnArray = new string[_mappingTable.Count];
				_mappingTable.Values.CopyTo(returnArray,0);
				}
			
			return returnArray;
			
		}

		public static string stringIdentifierFromAchievementIdentifier(AchievementIdentifier theAchievementIdentifier)
		{
			// Stays empty only while the table is null; for an enum value with no entry the
			// Hashtable indexer returns null, so the result is null.
			string returnString = "";
			
			if (_mappingTable != null) {
				returnString = (string)_mappingTable[theAchievementIdentifier];
				}
			
			return returnString;
			
		}


		
		/// <summary>
		/// Linear scan with case-sensitive ordinal comparison and no early exit: if several enum
		/// values share one string, the one enumerated last wins. Returns Unspecified when no value
		/// matches.
		/// </summary>
		public static AchievementIdentifier identifierFromProductKey(string productIdentifierToSearch)
		{
			AchievementIdentifier returnIdentifier = AchievementIdentifier.Unspecified;
			
			foreach (DictionaryEntry dictionaryEntry in _mappingTable) {
				AchievementIdentifier currentIdentifier = (AchievementIdentifier)dictionaryEntry.Key;
				string productIdentifier = (string)dictionaryEntry.Value;
				
				if (string.Equals(productIdentifier, productIdentifierToSearch, StringComparison.Ordinal)) {
					returnIdentifier = currentIdentifier;
				}

			}
			
			return returnIdentifier;
		}
	}
}
