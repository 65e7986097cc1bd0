/*
 * A persistent MonoBehaviour holds the game's shared assets, reached through the static Instance:
 * GUI styles and their fonts, weapon prefabs, sound clips, materials and textures. Awake keeps the
 * object alive across scene loads, registers most styles with StyleConverter and stores the fonts
 * the styles start with, so loadLatinFont can put them back after loadJapaneseFont,
 * loadRussianFont or loadChineseFont has swapped them for fonts from Resources. Start launches a
 * coroutine that fills the highscore cache level by level while a menu is shown. A static list
 * collects animation events and refuses duplicates until it is cleared.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;

using Evolution;
using Evolution.IndianHunter.Character;
using Evolution.Common;
using Evolution.IndianHunter.GUI;
using Evolution.IndianHunter.Types;
using Evolution.IndianHunter.Character.Player;

using Lanvovio.Mobile.UI.Converter;

/// DATA FOR IH
namespace Evolution.IndianHunter
{
    /// <summary>
    /// Instance is assigned in Awake, so it is null until the first instance has woken, and any
    /// later instance overwrites it.
    /// </summary>
    [AddComponentMenu("! EVO !/Misc/Data-Container")]
    public class IHData : MonoBehaviour
    {        
        // local animation data
        static List<AnimationEventData> AnimData = new List<AnimationEventData>();       

        public GameObject InfoPrefab;

        /// <summary>
        /// The load*Font methods replace the font of these styles. All of them except
        /// RegularText_14 and RegularText_15 are also passed to StyleConverter.Register in Awake.
        /// </summary>
        public GUIStyle RegularText;
        public GUIStyle RegularTextAlignMiddle;
        public GUIStyle QuestDisplayTitle;
        public GUIStyle QuestDisplayDescription;
        public GUIStyle MenuButtons;
        public GUIStyle MenuButtons_2;
        public GUIStyle TimerButton;
        public GUIStyle RegularText_14;
        public GUIStyle RegularText_15;
        public GUIStyle RegularText_16;
        public GUIStyle RegularText_18;
        public GUIStyle RegularText_22;
        public GUIStyle PointText_25;
        public GUIStyle HighscoreBox;
        public GUISkin testSkin;
                        
        public LayerMask DontPushLayer;         
        public static IHData Instance { get; private set; }

        // FONT STOOF
        private Font latinText;

        /// <summary>
        /// These hold the fonts the styles had when Awake ran. RegularTextAlignMiddle has no field
        /// of its own and is given RegularText's stored font in loadLatinFont.
        /// </summary>
        private Font latinText_16;
        private Font latinText_14;
        private Font latinText_15;
        private Font latinText_18;
        private Font latinText_22;

        private Font latinQuestDisplayTitle;
        private Font latinQuestDisplayDescription;
        private Font latinMenuButtons;
        // END FONT SHIT
        
        // Weapons
        public GameObject SmallParticleEmitter;
        public GameObject WeaponTargetArea;
        public GameObject VirtualSpear;
        public GameObject VirtualTomahawk;
        public GameObject VirtualArrow;        
        public GameObject WeaponBow_0;
        public GameObject WeaponBow_1;

        // SOUND
        public AudioClip[] AudioClips;
        /// <summary>
        /// Parallel to AudioClips: the name at a given index belongs to the clip at the same index,
        /// which is how GetSound pairs them.
        /// </summary>
        public string[] AudioNames;

        public AudioClip ButtonClickSound;
        public AudioClip ItemClickSound;
        public AudioClip PointsAddSound;
        public AudioClip PointsRemoveSound;
        public AudioClip ButtonActive;
        public AudioClip ButtonInactive_1;
        public AudioClip ButtonInactive_2;
        public AudioClip Bong;

        public Material BisonMat;
        public Material HumanMat;
        public Material HumanGlowMat;        
        public Material HorseMat;
        public Material HorseGlowMat;

        public Texture BisonTex;
        public Texture BisonGlowTex;
        public Texture HumanTex;
        public Texture HumanGlowTex;
        public Texture HumanGlowLowTex;
        public Texture HorseTex;
        public Texture HorseGlowTex;
        public Texture HorseGlowLowTex;

        private void Awake()
        {
            // DontDestroyOnLoad keeps the styles, assets and Instance available after a scene
            // change.
            DontDestroyOnLoad(this.gameObject);
            Instance = this;

            /// FONT CHANGE
            StyleConverter.Register(QuestDisplayTitle);
            StyleConverter.Register(QuestDisplayDescription);
            StyleConverter.Register(MenuButtons);
            StyleConverter.Register(MenuButtons_2);
            StyleConverter.Register(TimerButton);            
            StyleConverter.Register(RegularText);
            StyleConverter.Register(RegularTextAlignMiddle);
            StyleConverter.Register(RegularText_16);
            StyleConverter.Register(RegularText_18);
            StyleConverter.Register(RegularText_22);            
            StyleConverter.Register(PointText_25);           
                        
            // This capture has to run before any load*Font call, or the stored Latin fonts would
            // be the swapped ones.
            latinText = RegularText.font;
            latinQuestDisplayTitle = QuestDisplayTitle.font;
            latinQuestDisplayDescription = QuestDisplayDescription.font;
            latinMenuButtons = MenuButtons.font;
            latinText_14 = RegularText_14.font;
            latinText_15 = RegularText_15.font;
            latinText_16 = RegularText_16.font;
            latinText_18 = RegularText_18.font;
            latinText_22 = RegularText_22.font;
            /// END
        }

        private void Start()
        {
            // The cached highscores are filled once, for the ranking box while offline.
            StartCoroutine(UpdateChachedHighscoreData());
        }

        public bool GetSound(string name, out AudioClip sound)
        {
            // A name that is absent (index -1) or sits past the end of AudioClips yields false and
            // a null clip; with four names and three clips, the fourth name fails.
            var i = AudioNames.IndexOf(name);
            if (i > -1 && i < AudioClips.Length)
            {
                sound = AudioClips[i];
                return true;
            }
            sound = null;
            return false;
        }

        public static bool AddAnimEvent(AnimationEventData data)
        {
            // The scan is linear and compares with IsTheSame; a duplicate returns false and is not
            // added. The list is static, so every instance shares it and it outlives scene loads
            // until ClearAnimEvents runs.
            foreach (var evt in AnimData)
            {
                if (data.IsTheSame(evt))
                {
                    return false;
                }
            }

            AnimData.Add(data);
            return true;
        }

        public static void ClearAnimEvents()
        {
            AnimData.Clear();
        }

        public void loadLatinFont()
        {
            RegularText.font = latinText;
            RegularTextAlignMiddle.font = latinText;
            QuestDisplayTitle.font = latinQuestDisplayTitle;
            QuestDisplayDescription.font = latinQuestDisplayDescription;
            MenuButtons.font = latinMenuButtons;

            RegularText_14.font = latinText_14;
            RegularText_15.font = latinText_15;
            RegularText_16.font = latinText_16;
            RegularText_18.font = latinText_18;
            RegularText_22.font = latinText_22;
        }

        public void loadJapaneseFont()
        {
            // Each line loads its asset separately. The five general styles share the base font,
            // while the sized styles use the asset with the matching size suffix. Resources.Load
            // returns null for a path with no asset, which would leave that style without a font.
            RegularText.font = (Font) Resources.Load("Fonts/s1-mplus-1c-medium");
            RegularTextAlignMiddle.font = (Font)Resources.Load("Fonts/s1-mplus-1c-medium");
            QuestDisplayTitle.font = (Font)Resources.Load("Fonts/s1-mplus-1c-medium");
            QuestDisplayDescription.font = (Font)Resources.Load("Fonts/s1-mplus-1c-medium");
            MenuButtons.font = (Font)Resources.Load("Fonts/s1-mplus-1c-medium");
            RegularText_14.font = (Font)Resources.Load("Fonts/s1-mplus-1c-medium_14");
            RegularText_15.font = (Font)Resources.Load("Fonts/s1-mplus-1c-medium_15");
            RegularText_16.font = (Font)Resources.Load("Fonts/s1-mplus-1c-medium_16");
            RegularText_18.font = (Font)Resources.Load("Fonts/s1-mplus-1c-medium_18");
            RegularText_22.font = (Font)Resources.Load("Fonts/s1-mplus-1c-medium_22");
        }

        public void loadRussianFont()
        {
            // Same pattern as loadJapaneseFont, with a different font family.
            RegularText.font = (Font) Resources.Load("Fonts/Tuffy");
            RegularTextAlignMiddle.font = (Font)Resources.Load("Fonts/Tuffy");
            QuestDisplayTitle.font = (Font)Resources.Load("Fonts/Tuffy");
            QuestDisplayDescription.font = (Font)Resources.Load("Fonts/Tuffy");
            MenuButtons.font = (Font)Resources.Load("Fonts/Tuffy");
            RegularText_14.font = (Font)Resources.Load("Fonts/Tuffy_14");
            RegularText_15.font = (Font)Resources.Load("Fonts/Tuffy_15");
            RegularText_16.font = (Font)Resources.Load("Fonts/Tuffy_16");
            RegularText_18.font = (Font)Resources.Load("Fonts/Tuffy_18");
            RegularText_22.font = (Font)Resources.Load("Fonts/Tuffy_22");
        }

        public void loadChineseFont()
        {
            RegularText.font = (Font) Resources.Load("Fonts/BabelStoneHanSelected");
            RegularTextAlignMiddle.font = (Font)Resources.Load("Fonts/BabelStoneHanSelected");
            QuestDisplayTitle.font = (Font)Resources.Load("Fonts/BabelStoneHanSelected");
            QuestDisplayDescription.font = (Font)Resources.Load("Fonts/BabelStoneHanSelected");
            MenuButtons.font = (Font)Resources.Load("Fonts/BabelStoneHanSelected");
            RegularText_14.font = (Font)Resources.Load("Fonts/BabelStoneHanSelected_14");
            RegularText_15.font = (Font)Resources.Load("Fonts/BabelStoneHanSelected_15");
            RegularText_16.font = (Font)Resources.Load("Fonts/BabelStoneHanSelected_16");
            RegularText_18.font = (Font)Resources.Load("Fonts/BabelStoneHanSelected_18");
            RegularText_22.font = (Font)Resources.Load("Fonts/BabelStoneHanSelected_22");
        }

        /// <summary>
        /// Walks through every LevelID and fills its cached highscore where none is cached, but only while the
        /// active UI is not the in-game HUD or splash screen; otherwise it checks again every 5
        /// seconds.
        /// </summary>
        public IEnumerator UpdateChachedHighscoreData()
        {            
            // updated is set once the current level's cache has been requested and is reset after
            // each level, so every LevelID gets exactly one Get call.
            bool updated = false;
            foreach (LevelID value in Enum.GetValues(typeof(LevelID)))
            {
                while (!updated)
                {
                    // The cache is requested only while neither the in-game HUD nor the splash
                    // screen is active, so the database request never happens on those screens;
                    // otherwise the loop waits and tests again.
                    if((StateManager.ActiveUI != UIState.IngameHUD && StateManager.ActiveUI != UIState.SplashScreen) || StateManager.ActiveUI == UIState.Highscores )
                    {
                        // The result is not used here; Get fills the cache through the database
                        // and saves it with the player data.
                        var data = Evolution.Data.Data.Instance.CachedHighscore.Get((int)value);
                        updated = true;
                        // Together with the wait below, each level requested right away costs at
                        // least ten seconds before the next level starts.
                        yield return new WaitForSeconds(5.0f);
                    }
                    // Reached on both paths: after a request it adds a second five-second wait,
                    // and while the UI blocks requests it is the retry interval.
                    yield return new WaitForSeconds(5.0f);
                    UnityEngine.Debug.Log("zzZZ");
                }
                updated = false;
            }
        }        
    }
}
