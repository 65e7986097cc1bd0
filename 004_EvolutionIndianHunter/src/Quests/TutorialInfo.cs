/*
 * Holds the display settings for one tutorial: box and text sizes and positions, alignment, alpha,
 * textures, a text key and highlight and scaling flags. It also keeps a static registry of
 * instances, keyed by tutorial ID. An instance joins the registry only when its TutorialID is
 * assigned, so that must happen before GetTutorialInfo can return it. The Vector2 properties carry
 * an attribute naming a Vector2 converter for XML handling.
 */
namespace Evolution.IndianHunter.Quests {
    using System;
    using System.Collections.Generic;
    using Lanvovio.Mobile.UI;
    using UnityEngine;
    using Debug = UnityEngine.Debug;
    using Evolution;
    using Lanvovio.Mobile.UI.Converter;
    
    internal class TutorialInfo {
        /// <summary>
        /// Shared by every instance and filled only by the TutorialID setter. The constructor
        /// argument is only an initial capacity; the dictionary grows past it as IDs are added.
        /// </summary>
        private static Dictionary<string, TutorialInfo> _Tutorials = new Dictionary<string, TutorialInfo>(13);
        
        private Vector2 _Size = new Vector2();
        
        private Vector2 _Position = new Vector2();
        
        private Vector2 _TextSize = new Vector2();
        
        private Vector2 _TextPosition = new Vector2();
        
        private HorizontalAlignment _HAlign = default(HorizontalAlignment);
        
        private VerticalAlignment _VAlign = default(VerticalAlignment);
        
        /// <summary>
        /// Starts at 1 while every other numeric setting starts at zero.
        /// </summary>
        private float _Alpha = 1f;
        
        private string _TutorialID;
        
        private string _TextKey;
        
        private string _Texture;
        
        private string _DescriptionTexture;
        
        private bool _highlight = false;
        
        private bool needsToBeScaled = false;
        
        public bool Highlight {
            get {
                return _highlight;
            }
            set {
                _highlight = value;
            }
        }
        
        [XmlTypeConverter(typeof(Vector2Converter))]
        
        public virtual Vector2 Size {
            get {
                return _Size;
            }
            set {
                _Size = value;
            }
        }
        
        public HorizontalAlignment HAlign {
            get {
                return _HAlign;
            }
            set {
                _HAlign = value;
            }
        }
        
        public float Alpha {
            get {
                return _Alpha;
            }
            set {
                _Alpha = value;
            }
        }
        
        public VerticalAlignment VAlign {
            get {
                return _VAlign;
            }
            set {
                _VAlign = value;
            }
        }
        
        [XmlTypeConverter(typeof(Vector2Converter))]
        
        public virtual Vector2 Position {
            get {
                return _Position;
            }
            set {
                _Position = value;
            }
        }
        
        [XmlTypeConverter(typeof(Lanvovio.Mobile.UI.Converter.Vector2Converter))]
        
        public virtual Vector2 TextPosition {
            get {
                return _TextPosition;
            }
            set {
                _TextPosition = value;
            }
        }
        
        [XmlTypeConverter(typeof(Vector2Converter))]
        
        public virtual Vector2 TextSize {
            get {
                return _TextSize;
            }
            set {
                _TextSize = value;
            }
        }
        
        public string TextKey {
            get {
                return _TextKey;
            }
            set {
                _TextKey = value;
            }
        }
        
        public string Texture {
            get {
                return _Texture;
            }
            set {
                _Texture = value;
            }
        }
        
        public string DescriptionTexture {
            get {
                return _DescriptionTexture;
            }
            set {
                _DescriptionTexture = value;
            }
        }
        
        public string TutorialID {
            get {
                return _TutorialID;
            }
            set {
                _TutorialID = value;
                // The last instance given an ID wins: a second instance with the same ID replaces
                // the first in the registry. Renaming an instance leaves its old key still
                // pointing at it, since nothing is removed. Assigning null throws from the
                // Dictionary indexer.
                _Tutorials[value] = this;
            }
        }
        
        public bool NeedsToBeScaled {
            get {
                return needsToBeScaled;
            }
            set {
                needsToBeScaled = value;
            }
        }
        
        /// <summary>
        /// A missing ID is not an error here: TryGetValue leaves x null, a message is logged and
        /// null is returned, so callers must check the result. A null ID throws from TryGetValue
        /// before any logging.
        /// </summary>
        public static TutorialInfo GetTutorialInfo(string TutorialID) {
            TutorialInfo x;
            _Tutorials.TryGetValue(TutorialID, out x);
            if ((x == null)) {
                Debug.Log(("Tutorial does not exist with ID: " + TutorialID));
            }
            return x;
        }
    }
}
