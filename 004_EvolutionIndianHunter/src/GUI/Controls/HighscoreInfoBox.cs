/*
 * Fills the highscore screen each time the active UI state changes. The handler registered with
 * StateManager.ActiveUIChanged first retargets the level-4 button for every state. When the new
 * state is Highscores, it shows the box and wires the next, repeat and game-over buttons to levels
 * or menu states. It then loads feather and category textures and writes the point texts from
 * StateManager.LevelStates and StateManager.Highscores. For a passed level it also lists detail
 * texts for the categories that scored. Any other state hides the box.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;
using Lanvovio;
using Lanvovio.Mobile;
using Lanvovio.Mobile.UI;
using Lanvovio.Mobile.UI.Converter;
using Evolution.IndianHunter.Types;
using Evolution.IndianHunter.Character.Player;
using Evolution.IndianHunter.Character;
using Evolution.IndianHunter.GUI.Behaviours;
using Evolution.IndianHunter.Quests;
using Evolution.Achievements;
namespace Evolution.IndianHunter.GUI.Controls
{
    /// <summary>
    /// Screen widgets other than the detail block are looked up by name in UIContext.Instance on
    /// every state change instead of being cached in fields.
    /// </summary>
    class HighscoreInfoBox : Container
    {
        /// <summary>
        /// Null until the first passed level reaches the highscore screen. It is then created,
        /// added as a child once and reused on later visits.
        /// </summary>
        private HighscoreDetailTextBlock detailTextBlock;


        /// <summary>
        /// The handler stays registered for the object's lifetime, so every later UI state change
        /// reaches it, whether or not the box is visible.
        /// </summary>
        public HighscoreInfoBox(string name) : base(name)
        {
            //Register on ActiveUIChanged 
            StateManager.ActiveUIChanged += HandleActiveUIChanged;
        }

        /// <summary>
        /// Runs on each UI state switch. The LoadLevel4Button step comes first and runs for every
        /// target state. The rest either fills the highscore screen or only hides the box.
        /// </summary>
        private void HandleActiveUIChanged(UIState oldActiveUi, UIState newActiveUi)
        {
            IHButton lvl4Highscorebutton = UIContext.Instance.GetComponent<IHButton>("LoadLevel4Button");
            if (lvl4Highscorebutton != null)
            {
                //adjusting loadlevel4 Button to Demoversion
                foreach (BehaviourBase behaviour in lvl4Highscorebutton.Behaviours)
                {
                    // Every SceneChangeBehaviour on the button is pointed at the Level cast from
                    // LevelID.Level_03.
                    if (behaviour is SceneChangeBehaviour)
                    {
                        ((SceneChangeBehaviour)behaviour).Scene=(Level)Evolution.IndianHunter.Types.LevelID.Level_03;
                    }
                }

                // The button is visible only while DemoEndScreen is the new state and hidden for
                // every other state.
                if(UIState.DemoEndScreen==newActiveUi)
                    lvl4Highscorebutton.Visible = true;
                else
                    lvl4Highscorebutton.Visible = false;
            }

            // Only the Highscores state fills and shows the box; all other states fall to the else
            // branch, which hides it.
            if (newActiveUi == UIState.Highscores)
            {
                Visible = true;

                // Every value below describes the level that was just played, as held in
                // StateManager.LevelStates.
                Level currentLVL = StateManager.LevelStates.Level;

                IHButton nextLvlButton=UIContext.Instance.GetComponent<IHButton>("nextLevel");

                // Hides "next level" on the last level in the list, on a failed level, on Level_11
                // in the light version, on LEVEL_11 in any version, and on Level_12 while the paid
                // Level_13 is not owned. Otherwise it targets the level whose ID is one higher,
                // e.g. LEVEL_05 leads to LEVEL_06.
                if (currentLVL.ArrayIndex == (Level.Count - 1)||StateManager.LevelStates.Failed||((StateManager.IsLightVersion)&& currentLVL==Level.Level_11)||currentLVL.LevelID==Evolution.IndianHunter.Types.LevelID.Level_11||(currentLVL==Level.Level_12&&!StateManager.IsUpgradeAvailable(IAPIdentifier.Level13)))
                {
                    nextLvlButton.Visible = false;
                }
                else
                {
                    nextLvlButton.Visible = true;
                    foreach (BehaviourBase behaviour in nextLvlButton.Behaviours)
                    {
                        if (behaviour is SceneChangeBehaviour)
                        {
                            ((SceneChangeBehaviour)behaviour).Scene = (Level)(Evolution.IndianHunter.Types.LevelID)((int)currentLVL.LevelID + 1);
                        }
                    }
                }

                // Repeat always reloads the level just played.
                IHButton lvlrepeatButton = UIContext.Instance.GetComponent<IHButton>("levelRepeat");
                foreach (BehaviourBase behaviour in lvlrepeatButton.Behaviours)
                {
                    if (behaviour is SceneChangeBehaviour)
                    {
                        ((SceneChangeBehaviour)behaviour).Scene = currentLVL;
                    }
                }

                Image AkechetaImage = UIContext.Instance.GetComponent<Image>("AkechetaImage");

                IHButton gameOverButton = UIContext.Instance.GetComponent<IHButton>("gameOver");
                // On Level_12 the game-over button leads to GameOverScreen. Elsewhere it starts
                // hidden, though the Level_04 block below can show it again.
                if (currentLVL == Level.Level_12)
                {
                    foreach (BehaviourBase behaviour in gameOverButton.Behaviours)
                    {
                        if (behaviour is MenuChangeBehaviour)
                        {
                            ((MenuChangeBehaviour)behaviour).State = UIState.GameOverScreen;
                        }
                    }
                    gameOverButton.Visible = true;
                }
                else
                    gameOverButton.Visible = false;

                //show press esc to continue in Demo version
                if ((currentLVL == Level.Level_04 && FirstTimeLevel3()) || (currentLVL==Level.Level_04&&StateManager.IsDemoVersion))
                {
                    // Reached on Level_04 either in the demo or the first time FirstTimeLevel3
                    // returns true. The && means that call, which writes a PlayerPrefs flag, runs
                    // only on Level_04, even in the demo. This block runs after the settings
                    // above, so it overrides their next-level and game-over choices.
                    Debug.Log("Got Here");
                    nextLvlButton.Visible = false;
                    // Sends the game-over button to DemoEndScreen instead of hiding it.
                    foreach (BehaviourBase behaviour in gameOverButton.Behaviours)
                    {
                        if (behaviour is MenuChangeBehaviour)
                        {
                            ((MenuChangeBehaviour)behaviour).State = UIState.DemoEndScreen;
                        }
                    }
                    gameOverButton.Visible = true;
                }

                //setting Akecheta-Image
                switch (StateManager.LevelStates.Feathers)
                {
                    // Feather counts 1 to 5 each pick their own portrait. Any other count,
                    // including 0, falls to the default, which reuses the one-feather texture.
                    case 1:
                        AkechetaImage.Texture = (Texture)Resources.Load("UI/Chayton-1-Feder");
                        break;
                    case 2:
                        AkechetaImage.Texture = (Texture)Resources.Load("UI/Akecheta-2-Federn");
                        break;
                    case 3:
                        AkechetaImage.Texture = (Texture)Resources.Load("UI/Chayton-3-Federn");
                        break;
                    case 4:
                        AkechetaImage.Texture = (Texture)Resources.Load("UI/Akecheta-4-Federn");
                        break;
                    case 5:
                        AkechetaImage.Texture = (Texture)Resources.Load("UI/Chayton-5-Federn");
                        break;
                    default:
                        AkechetaImage.Texture = (Texture)Resources.Load("UI/Chayton-1-Feder");
                        break;
                }

                //get UI components
                Image infobox = UIContext.Instance.GetComponent<Image>("info-box-image");
                Image hunting = UIContext.Instance.GetComponent<Image>("hunting-image");
                hunting.Texture = (Texture)Resources.Load("UI/hunting-points");
                Image track = UIContext.Instance.GetComponent<Image>("track-image");
                track.Texture = (Texture)Resources.Load("UI/track-points");
                Image equipment = UIContext.Instance.GetComponent<Image>("equipment-image");
                Image time = UIContext.Instance.GetComponent<Image>("time-image");

                // These textures are loaded through Resources.Load again on every visit to the
                // screen.
                infobox.Texture = (Texture)Resources.Load("UI/info-box-points");
                time.Texture = (Texture)Resources.Load("UI/time-points");
                equipment.Texture = (Texture)Resources.Load("UI/equipment-points");

                IHTextBlock featherScore = UIContext.Instance.GetComponent<IHTextBlock>("featherScore");
                IHTextBlock trackScore = UIContext.Instance.GetComponent<IHTextBlock>("trackScore");
                IHTextBlock miscScore = UIContext.Instance.GetComponent<IHTextBlock>("miscScore");
                IHTextBlock timerScore = UIContext.Instance.GetComponent<IHTextBlock>("timerScore");
                IHTextBlock levelScore = UIContext.Instance.GetComponent<IHTextBlock>("levelScore");
                IHTextBlock huntScore = UIContext.Instance.GetComponent<IHTextBlock>("huntScore");
                IHTextBlock overallScore = UIContext.Instance.GetComponent<IHTextBlock>("overallScore");
                IHTextBlock rank = UIContext.Instance.GetComponent<IHTextBlock>("rank");

                // Setting Rank
                Debug.Log("Getting Player Rank from Databaseconnector");
                int playerRank = 0;

                if (playerRank > 0)
                {
                    rank.Text = String.Format("#{0}",playerRank.ToString());
                    Debug.Log("Got Rank");
                }
                else
                    rank.Text = "";

                // Setting Points
                trackScore.Text = StateManager.LevelStates.TrackPoints.ToString();
                featherScore.Text = StateManager.LevelStates.FeatherPoints.ToString();
                miscScore.Text = StateManager.LevelStates.MiscPoints.ToString();
                huntScore.Text = StateManager.LevelStates.HuntPoints.ToString();
                timerScore.Text = StateManager.LevelStates.TimerPoints.ToString();
				UnityEngine.Debug.Log("Getting Points "+StateManager.LevelStates.Points.ToString());

                // levelScore shows the level's total Points, while overallScore shows the running
                // total held in StateManager.Highscores.
                levelScore.Text = StateManager.LevelStates.Points.ToString();
				UnityEngine.Debug.Log("Getting Points2");

				UnityEngine.Debug.Log("OverallScore"+StateManager.Highscores);

                overallScore.Text = StateManager.Highscores.OverallScore.ToString();
				UnityEngine.Debug.Log("asd");

                #region Passed-Failed

                Image featherImage = UIContext.Instance.GetComponent<Image>("FeatherImage");

                // Five feathers map to lr_5, down to lr_1 for one. Zero and any value outside 1 to
                // 5 fall to lr_0, unlike the portrait switch above, which falls back to the
                // one-feather image.
                if (StateManager.LevelStates.Feathers == 5)
                {
                    featherImage.Texture = (Texture)Resources.Load("UI/lr_5");

                    // Five feathers on Level_05 sets Level_5_Learn progress to 100 unless
                    // it is already complete. An empty list is passed when it is.
                    if(currentLVL.LevelID==Evolution.IndianHunter.Types.LevelID.Level_05)
                    {
                        List<KeyValuePair<AchievementIdentifier, double>> achievements = new List<KeyValuePair<AchievementIdentifier, double>>();
                        
                        if(!AchievementManager.Instance.IsAchievementComplete(AchievementIdentifier.Level_5_Learn))
                        {
                            achievements.Add(new KeyValuePair<AchievementIdentifier, double>(AchievementIdentifier.Level_5_Learn,100));
                        }
                        AchievementManager.Instance.AddAchievementsProgress(achievements);

                    }
                        
                }
                 else if (StateManager.LevelStates.Feathers == 4)
                    featherImage.Texture = (Texture)Resources.Load("UI/lr_4");
                else if (StateManager.LevelStates.Feathers == 3)
                    featherImage.Texture = (Texture)Resources.Load("UI/lr_3");
                else if (StateManager.LevelStates.Feathers == 2)
                    featherImage.Texture = (Texture)Resources.Load("UI/lr_2");
                else if (StateManager.LevelStates.Feathers == 1)
                    featherImage.Texture = (Texture)Resources.Load("UI/lr_1");
                else
                    featherImage.Texture = (Texture)Resources.Load("UI/lr_0");
                   
                #endregion

                // Hidden first so a failed level shows no details left from an earlier visit; only
                // the passed branch below shows it again.
                if (detailTextBlock != null)
                    detailTextBlock.Visible = false;
                if (!StateManager.LevelStates.Failed)
                {
                    // Keys are added in a fixed order (hunt, track, time, info, equip), each only
                    // for a category above zero. For example, HuntPoints 0, TrackPoints 40,
                    // TimerPoints 10 and all others 0 give TEXT_DETAIL_TRACK, then
                    // TEXT_DETAIL_TIME.
                    List<string> texts =new List<string>();
                    if (StateManager.LevelStates.HuntPoints > 0)
                        texts.Add("TEXT_DETAIL_HUNT");
                    if (StateManager.LevelStates.TrackPoints > 0)
                        texts.Add("TEXT_DETAIL_TRACK");
                    if (StateManager.LevelStates.TimerPoints > 0)
                        texts.Add("TEXT_DETAIL_TIME");
                    if (StateManager.LevelStates.FeatherPoints > 0)
                        texts.Add("TEXT_DETAIL_INFO");
                    if (StateManager.LevelStates.MiscPoints > 0)
                        texts.Add("TEXT_DETAIL_EQUIP");

                    string[] textkeys = texts.ToArray();


                   if (detailTextBlock == null)
                   {
                   detailTextBlock = new HighscoreDetailTextBlock(null, 0.3f, false, 0.6f)
                   {
                       HAlign = HorizontalAlignment.Right,
                       VAlign = VerticalAlignment.Top,
                       Position = new Vector2(0, 80),
                       Size = new Vector2(600, 400),
                       TextKeys = textkeys,
                       TextStyle = IHData.Instance.HighscoreBox,
                       Visible = true
                   };

                    // The detail block is added once and reused each time the screen is shown.
                    AddChild(detailTextBlock);
                   }
                    // Set on every visit because a block created earlier still holds that visit's
                    // keys. The box's Alpha is copied and setText is called only after the keys
                    // are in place.
                    detailTextBlock.TextKeys = textkeys;
                    detailTextBlock.Visible = true;
                    detailTextBlock.Alpha = Alpha;
                    detailTextBlock.setText();
                
                }
            }
            else
            {
                Visible = false;

            }
        }
        
        /// <summary>
        /// Returns true only on the first call on the device. A missing or zero
        /// IH_FIRST_TIME_LEVEL_03 pref counts as the first time, and the pref is set to 1 at once,
        /// so every later call, even in later sessions, returns false.
        /// </summary>
        private bool FirstTimeLevel3()
        {
            if (PlayerPrefs.GetInt("IH_FIRST_TIME_LEVEL_03", 0) == 0)
            {
                PlayerPrefs.SetInt("IH_FIRST_TIME_LEVEL_03", 1);
                return true;
            }
            else
                return false;
        }
    }
}
