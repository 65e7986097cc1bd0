/*
 * Builds the menu background from preloaded images described in XML the first time Load is
 * enumerated, and switches to an empty scene on later enumerations. The XML resource is chosen by
 * screen size, with separate files for 1136x640 and 960x640 screens. Setting UIParent attaches
 * every PreloadedImage currently in the UI context to its named parent, so images parsed after
 * that point are not attached by the setter.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Lanvovio.Mobile;
using Lanvovio.Mobile.UI;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.IO;

namespace Evolution.IndianHunter.Preloader

{
    public class LowMemoryBackground : IMenuBackground
    {
        private static string XML = "Preload";
        private bool _HasBeenLoaded = false;

        public IContainer UIParent
        {
            get
            {
                return _UIParent;
            }
            set
            {
                _UIParent = value;

                foreach (PreloadedImage i in UIContext.Instance.OfType<PreloadedImage>())
                {
                    i.Attach();
                }
            }
        }

        private IContainer _UIParent = null;


        public IEnumerable Load()
        {
            // Reset on each call because the field is static and shared by every instance.
            XML = "Preload";

            if (Preloader.IsIPhone5())
            {
                XML = "IPhonePreload";
            }

            else if (Preloader.IsIPhone4S())
            {
                XML = "IPhone4SPreload";
            }

            if (!this._HasBeenLoaded)
            {
                UIXmlParser parser = new UIXmlParser();
                parser.RegisterType<PreloadedImage>("PreloadedImage"); //  load the preloader configuration
                XPathDocument doc = new XPathDocument(new MemoryStream(((TextAsset)Resources.Load(XML)).bytes));
                parser.ParseXml(doc, null); //  parse it so that we can use it as our UI custom Preload Image
                this._HasBeenLoaded = true;
                // On the first load, the iterator ends here without changing scene.
                yield break;
            }

            yield return Application.LoadLevelAsync("IN_Empty");
        }
    }
}
