/*
 * Builds, once and in a fixed order, a lookup from lexicon entry paths to the text keys of the
 * matching info boxes. Each key has the form "category/group-item", with the categories "lakota",
 * "tiere", "landschaften" and "waffen". Callers read the public dictionary and look up an exact
 * path string.
 */
using Lanvovio.Mobile.UI;
using System;
using System.Collections.Generic;
using UnityEngine;



namespace Evolution.IndianHunter.Misc
{
    public static class InfoToLexiconMapper
    {
        /// <summary>
        /// Keys are lexicon paths and values are info-box text keys. The field is public and
        /// writable, so any caller can replace or change the map.
        /// </summary>
        public static Dictionary<String, String> LEXICONTOINFOBOXMAP;
        /// <summary>
        /// The static constructor runs once, before the first use of the class. If any Add throws
        /// on a repeated key, the type fails to initialise and every later access throws.
        /// </summary>
        static InfoToLexiconMapper ()
        {
            
            
            // The entries are added to a local dictionary, so the public field is set only after
            // every Add has succeeded.
            Dictionary<string, string> dict = new Dictionary<string, string>();

            //indianer
            dict.Add("lakota/1-1", "IH_LEVEL_01_SHOOTTARGET");
            // The first number picks a group and the second an item within it. Groups hold between
            // two and five items, so item numbers are not contiguous across groups.
            dict.Add("lakota/1-2", "IH_LEVEL_04_BISON_HUNT");
            dict.Add("lakota/1-3", "IH_LEVEL_01_WAMBLEE");
            dict.Add("lakota/1-4", "IH_LEVEL_11_KUNST_DER_TARNUNG");

            dict.Add("lakota/2-1", "IH_LEVEL_11_DAS_LEBEN_DER_CROW");
            dict.Add("lakota/2-2", "IH_LEVEL_08_DIE_CROW");
            dict.Add("lakota/2-3", "IH_LEVEL_08_KRIEGE_DER_INDIANER");
            dict.Add("lakota/2-4", "IH_LEVEL_09_WAFFEN_DER_INDIANER");

            dict.Add("lakota/3-1", "IH_LEVEL_10_MUTPROBEN_UND_RITUALE");
            dict.Add("lakota/3-2", "IH_LEVEL_10_TUGENDEN_DER_LAKOTA");
            dict.Add("lakota/3-3", "IH_LEVEL_04_BISON_USAGE");

            dict.Add("lakota/4-1", "IH_LEVEL_04_WHITE_BISON");
            dict.Add("lakota/4-2", "IH_LEVEL_01_TIPI");
            dict.Add("lakota/4-3", "IH_LEVEL_01_BONFIRE");

            //animals

            dict.Add("tiere/1-1", "IH_LEVEL_15_EAGLE");
            // Values mix IH_LEVEL_nn_ keys and IH_INFO_ keys, so callers must not infer a level
            // from a value's prefix.
            dict.Add("tiere/1-2", "IH_INFO_HAWFINCH");
            dict.Add("tiere/1-3", "IH_LEVEL_02_ROTSCHWANZFALKE");
            dict.Add("tiere/1-4", "IH_INFO_SNOWYOWL");
            dict.Add("tiere/1-5", "IH_INFO_WOODPECKER");

            dict.Add("tiere/2-1", "IH_LEVEL_07_BIBER");
            dict.Add("tiere/2-2", "IH_LEVEL_13_PRAERIEHUND");
            dict.Add("tiere/2-3", "IH_INFO_PORCUPINE");
            dict.Add("tiere/2-4", "IH_LEVEL_02_WASCHBAER");

            dict.Add("tiere/3-1", "IH_LEVEL_04_THE_BISON");
            dict.Add("tiere/3-2", "IH_INFO_MOOSE");
            dict.Add("tiere/3-3", "IH_LEVEL_09_WAPITI");
            dict.Add("tiere/3-4", "IH_LEVEL_10_KLAPPERSCHLANGE");
            dict.Add("tiere/3-5", "IH_LEVEL_04_PFERD");

            dict.Add("tiere/4-1", "IH_LEVEL_09_GRIZZLY");
            dict.Add("tiere/4-2", "IH_INFO_COUGAR");
            dict.Add("tiere/4-3", "IH_LEVEL_16_SCHWARZBAER");
            dict.Add("tiere/4-4", "IH_LEVEL_08_INFOWOLF");
            dict.Add("tiere/4-5", "IH_LEVEL_07_KOYOTE");

            //landscape

            dict.Add("landschaften/1-1", "IH_LEVEL_04_BUFFALO_GRASS");
            dict.Add("landschaften/1-2", "IH_LEVEL_04_BLUE_GRAMA");

            dict.Add("landschaften/2-1", "IH_LEVEL_06_PURPLE_CONE_FLOWER");
            dict.Add("landschaften/2-2", "IH_LEVEL_06_WILDE_ZWIEBEL");
            dict.Add("landschaften/2-3", "IH_LEVEL_03_SASKATOON_BERRIES");

            dict.Add("landschaften/3-1", "IH_LEVEL_05_TUMBLEWEED");
            dict.Add("landschaften/3-2", "IH_LEVEL_02_CREEPING_JUNIPER");

            dict.Add("landschaften/4-1", "IH_LEVEL_02_TRAMBLING_ASPEN");
            dict.Add("landschaften/4-2", "IH_LEVEL_03_GRANNENKIEFER");
            dict.Add("landschaften/4-3", "IH_LEVEL_06_HICKORY_TREE");
            dict.Add("landschaften/4-4", "IH_LEVEL_11_EICHE");
            dict.Add("landschaften/4-5", "IH_LEVEL_03_DOGWOOD");

            dict.Add("landschaften/5-1", "IH_LEVEL_10_DOTTED_BLAZING_STAR");
            dict.Add("landschaften/5-2", "IH_LEVEL_03_JIMSONWEED");
            dict.Add("landschaften/5-3", "IH_LEVEL_03_WILDER_SALBEI");
            dict.Add("landschaften/5-4", "IH_LEVEL_08_PURPLE_PRARIE_CLOVER");

            // Group 6 in this category maps to wind, river and stone keys rather than plant keys.
            dict.Add("landschaften/6-1", "IH_LEVEL_04_WIND");
            dict.Add("landschaften/6-2", "IH_LEVEL_02_RIVER");
            dict.Add("landschaften/6-3", "IH_LEVEL_02_PRAERIE_STONE");

            //weapons
            dict.Add("waffen/1-1", "IH_INFO_SPEAR");
            dict.Add("waffen/1-2", "IH_INFO_ARROWS");
            dict.Add("waffen/1-3", "IH_INFO_BOW");
            dict.Add("waffen/1-4", "IH_INFO_TOMAHAWK");

            // Group 2 here maps to IH_LEXICON_ keys instead of IH_INFO_ keys.
            dict.Add("waffen/2-1", "IH_LEXICON_SENSES");
            dict.Add("waffen/2-2", "IH_LEXICON_HITZONES");
            dict.Add("waffen/2-3", "IH_LEXICON_WIND");
            dict.Add("waffen/2-4", "IH_LEXICON_SPIRIT_ANIMAL");

            

            // The assignment comes last, so a reader never sees a half-filled map.
            LEXICONTOINFOBOXMAP = dict;
        }
        
    }
}
