/*
 * Loads the main menu background by starting an asynchronous load of a fixed scene. Because Load
 * is an iterator, the scene load starts only when a caller enumerates it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Lanvovio.Mobile;
using Lanvovio.Mobile.UI;
using System.Xml.Serialization;
using System.Xml.XPath;

namespace Evolution.IndianHunter.Preloader
{
    public class HighMemoryBackground : IMenuBackground
    {
        private const string BACKGROUND_LEVEL = "IH_MainMenu";
        

        /// <summary>
        /// Only stores the value; no images are attached here.
        /// </summary>
        public IContainer UIParent
        {
            get;
            set;
        }

        public IEnumerable Load()
        {
            yield return Application.LoadLevelAsync(BACKGROUND_LEVEL);
        }
    }
}
