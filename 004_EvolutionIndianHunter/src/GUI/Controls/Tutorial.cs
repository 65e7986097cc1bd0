/*
 * Shows one tutorial at a time as an overlay made of a darkening layer, a text panel, a picture
 * and a description image, which are placed into the tutorial's parent when that parent is set.
 * configureTutorial loads these from a TutorialInfo and makes them visible. Closing the text panel
 * sends an Off action on the TUTORIAL channel, while an On action with the same ID or any level
 * load calls TutorialClosed. TutorialClosed hides everything, detaches the picture and unloads
 * unused assets. GUIINVISIBLE actions dim or restore the tutorial, and language changes reset the
 * panel font.
 */
using UnityEngine;
using Evolution.IndianHunter.Quests;
using Lanvovio.Mobile.UI;
using Lanvovio;
using Evolution.IndianHunter.GUI.Behaviours;
namespace Evolution.IndianHunter.GUI.Controls
{
    class Tutorial : Image
    {
        /// <summary>
        /// Last configured tutorial. It is null until configureTutorial runs, and both the action
        /// handler and TutorialClosed check it first.
        /// </summary>
        TutorialInfo _Info;
        AnimatedImage TutorialPicture;
        Image DescriptionPicture;
        Image darkingLayer;
        MultiTextBlock _TextBlock;
        /// <summary>
        /// Holds the picture when the info asks for screen scaling; otherwise the picture is added
        /// straight to Parent.
        /// </summary>
        ScalableContainer ScaleContainer;
        public override Lanvovio.Mobile.IContainer Parent
        {
            get
            {
                return base.Parent;
            }

            protected set
            {
                // Only the text block is removed from a previous parent. The darkening layer, text
                // block, scale container and description picture are then added to the new parent
                // in that order.
                if (base.Parent != null)
                {
                    base.Parent.RemoveChild(_TextBlock);
                }
                base.Parent = value;
                base.Parent.AddChild(darkingLayer);
                base.Parent.AddChild(_TextBlock);
                base.Parent.AddChild(ScaleContainer);
                base.Parent.AddChild(DescriptionPicture);
            }
        }
        /// <summary>
        /// Set while the radar curtain is off, so a tutorial configured during that time starts
        /// dimmed. _OriginalAlpha keeps the info's alpha so it can be restored.
        /// </summary>
        bool _UseMinAlpha = false;
        float _OriginalAlpha = 0;
        public Tutorial(string name = null) : base(name)
        {
            ScaleContainer = new ScalableContainer();

            darkingLayer = new Image();
            darkingLayer.Texture = Resources.Load("UI/darkenTex") as Texture;
            // Sized from the screen once, at construction.
            darkingLayer.Size = new Vector2(Screen.width, Screen.height);
            darkingLayer.Position = new Vector2(0, 0);

            darkingLayer.TextureScaleMode = ScaleMode.StretchToFill;

            TutorialPicture = new AnimatedImage(null);

            DescriptionPicture = new Image();
            DescriptionPicture.VAlign = VerticalAlignment.Bottom;
            DescriptionPicture.HAlign = HorizontalAlignment.Right;
            DescriptionPicture.TextureScaleMode = ScaleMode.StretchToFill;
            base.TextureScaleMode = ScaleMode.StretchToFill;
            DescriptionPicture.Size = new Vector2(Screen.width / 2, Screen.height);
            Size = new Vector2(500, 300);
            Texture2D texture = (Texture2D)Resources.Load("UI/tutorial/tutorialtext");

            if (Screen.width == 1136 || Screen.width == 960)
                texture = (Texture2D)Resources.Load("UI/tutorial/tutorialtext_phone");

            _TextBlock = new MultiTextBlock("tutorialTextBlock",0,false,0.3f, 11);
            _TextBlock.Size = Size;
            _TextBlock.Position = new Vector2(200, 10);
            _TextBlock.VAlign = VerticalAlignment.Center;

            GUIStyle style = new GUIStyle();

            style.font = IHData.Instance.RegularText_18.font;
            style.wordWrap = IHData.Instance.RegularText_22.wordWrap;
            style.wordWrap = true;

            // At screen widths 1136 or 960 the RegularText_22 font and the _phone background are
            // used instead. HandleLanguageChanged repeats the same width check.
            if (Screen.width == 1136 || Screen.width == 960)
            {
                style.font = IHData.Instance.RegularText_22.font;
                style.wordWrap = true;
            }
            style.normal.textColor = new Color(0.3125f, 0.16796875f, 0.05859375f);
            style.normal.background = (Texture2D)Resources.Load("UI/tutorial/tutorialtext");

            if (Screen.width == 1136 || Screen.width == 960)
            {
                style.normal.background = (Texture2D)Resources.Load("UI/tutorial/tutorialtext_phone");
            }

            style.padding = new RectOffset(65, 30, 47, 30);
            base.TextureScaleMode = ScaleMode.StretchToFill;
            _TextBlock.TextStyle = style;
            // Closing the panel reports back on the TUTORIAL channel through
            // HandleTextBlockClosed.
            _TextBlock.Closed += HandleTextBlockClosed;
            Visible = false;
            _TextBlock.Visible = false;

            // Both handlers receive every action on their channel and filter by name and state
            // themselves.
            EvoApplication.ActionChannels["TUTORIAL"].Add(HandleTutorialAction);
            EvoApplication.ActionChannels["GUIINVISIBLE"].Add(HandleGUIInvisibleAction);


            LanguageDictionary.GetInstance().LanguageChanged+=HandleLanguageChanged;

            // Any level load closes the open tutorial.
            StateManager.LevelLoading += HandleLevelLoading;
        }

        /// <summary>
        /// Parent must already be set when the info does not need scaling, because the picture is
        /// then added to Parent directly.
        /// </summary>
        public void configureTutorial(TutorialInfo info)
        {
            _Info = info;

            //adding TextureContainer to be scaled by screensize
            if (info.NeedsToBeScaled)
            {
                ScaleContainer.Size = info.Size;
                ScaleContainer.Position = Vector2.zero;
                ScaleContainer.HAlign = info.HAlign;
                ScaleContainer.VAlign = info.VAlign;
                ScaleContainer.AddChild(TutorialPicture);
            }
            else
            {
                Parent.AddChild(TutorialPicture);
            }

            //adding Texture 
            TutorialPicture.Size = info.Size;
            TutorialPicture.Position = info.Position;
            TutorialPicture.HAlign = info.HAlign;
            TutorialPicture.VAlign = info.VAlign;
            TutorialPicture.Texture = (Texture)Resources.Load(info.Texture);
            _OriginalAlpha = info.Alpha;
            // If GUIINVISIBLE dimmed the GUI before this call, the new tutorial starts at
            // MinAlpha. The info's alpha is still stored so an On action can restore it.
            if (_UseMinAlpha)
            {
                Alpha = InactiveBehaviour.MinAlpha;
            }
            else
            {
                Alpha = _OriginalAlpha;
            }

            // add Text to Textblock
            if (info.TextKey != null)
            {
                Debug.Log(EvoApplication.Language.GetKeys(info.TextKey));
                _TextBlock.TextKeys = EvoApplication.Language.GetKeys(info.TextKey);
                // A highlighted tutorial gets a more opaque panel (0.9 against 0.4), and further
                // below it also turns on the darkening layer.
                if (info.Highlight)
                {
                    _TextBlock.Alpha = 0.9f;
                }
                else
                {
                    _TextBlock.Alpha = 0.4f;
                }
                _TextBlock.showTutorial();
            }
            else
            {
                // Without a text key only the panel is hidden; the picture and description are
                // still shown below.
                _TextBlock.Visible = false;
            }
            Debug.Log("Setting Visisbility");



            
            TutorialPicture.Animate();

            darkingLayer.Visible = info.Highlight;
            TutorialPicture.Visible = true;

            DescriptionPicture.Visible = true;
            
            Visible = true;
        }

        void HandleTextBlockClosed()
        {
            // Only the darkening layer is hidden here. The rest stays until an On action with this
            // ID or a level load calls TutorialClosed, since the Off action sent here does not
            // match HandleTutorialAction's check.
            darkingLayer.Visible = false;
            
            new ActionData(this, _Info.TutorialID, ActionState.Off).Send("TUTORIAL");

        }

        void HandleTutorialAction(ActionData data)
        {
            // With _Info null nothing has been configured, so every action is ignored.
            if (_Info != null && data.Name == _Info.TutorialID && data.State == ActionState.On)
            {
                TutorialClosed();
            }
        }

        #region Callback Handling
        void HandleLanguageChanged()
        {
            // Resets the font after a language change, choosing by the same screen widths as the
            // constructor. Nothing happens while the panel has no style.
            if (_TextBlock.Style != null)
            {
                GUIStyle changestyle = this._TextBlock.Style;
                changestyle.font = IHData.Instance.RegularText_18.font;

                if (Screen.width == 1136 || Screen.width == 960)
                {
                    changestyle.font = IHData.Instance.RegularText_22.font;
                }
                _TextBlock.Style = changestyle;
            }
        }

        void HandleLevelLoading(Level level)
        {
            TutorialClosed();
        }
        /// <summary>
        /// Can run before any tutorial is configured. With _Info null the detach step is skipped
        /// and the rest only hides and clears.
        /// </summary>
        void TutorialClosed()
        {
            darkingLayer.Visible = false;
            
            TutorialPicture.Visible = false;

            DescriptionPicture.Visible = false;



            Visible = false;
            _TextBlock.Visible = false;

            Texture = null;

            //removing TextureContainer to be scaled by screensize
            if(_Info != null) if (_Info.NeedsToBeScaled)
            {
                // The else belongs to the inner if. With _Info set, the picture is removed from
                // the scale container or from Parent, matching where configureTutorial put it;
                // with _Info null neither branch runs.
                ScaleContainer.RemoveChild(TutorialPicture);
            }
            else
            {
                Parent.RemoveChild(TutorialPicture);
            }
            TutorialPicture.Texture = null;
            DescriptionPicture.Texture = null;
            // The textures are cleared first so UnloadUnusedAssets can release the tutorial images
            // that were loaded.
            Resources.UnloadUnusedAssets();

        }
        /*Just for Tutorial Level*/
        void HandleGUIInvisibleAction(ActionData data)
        {
            // Only TutorialRadarCurtain matters. Off dims to MinAlpha and sets the flag so a later
            // configureTutorial also starts dimmed; On restores the stored alpha and clears the
            // flag.
            if (data.Name == "TutorialRadarCurtain")
            {
                if (data.State == ActionState.Off)
                {
                    Alpha = InactiveBehaviour.MinAlpha;
                    _UseMinAlpha = true;
                }
                else if (data.State == ActionState.On)
                {
                    Alpha = _OriginalAlpha;
                    _UseMinAlpha = false;
                }
                else
                {
                    Debug.Log("unexpected state for invisible gui");
                }
            }
        }
        #endregion
    }
}
