/*
 * Pages through a list of text keys, showing for each page a text, a point total read from
 * StateManager.LevelStates and a matching icon. Show is an iterator that yields once per frame: it
 * plays the current key's sound, optionally pauses the game, fades the block in over the blend
 * time, then waits until the block is hidden. Each page starts a nine-second timer stamped with
 * _StartVisibleTime. A click or an expired timer advances with NextKey, and stepping past the last
 * key ends the pause, raises Closed and hides the block. Loading a level hides the block and
 * empties its key list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Lanvovio;
using Lanvovio.Mobile.UI;
using Lanvovio.Mobile.UI.Converter;
using UnityEngine;
using Evolution.IndianHunter.World;
using Evolution.IndianHunter.Misc;
namespace Evolution.IndianHunter.GUI.Controls
{
    class HighscoreDetailTextBlock : IHButton
    {
        /// <summary>
        /// Fade level driven by Show, and the value IsBusy reads; it drops back to 0 only when Show
        /// starts or an empty key list is set.
        /// </summary>
        private float _InternalAlpha = 0;
        private string[] _TextKeys;
        private bool _PauseWhenDisplayed = false;
        /// <summary>
        /// Index of the current page; NextKey moves it one past the last key to signal the end, so
        /// it ranges from 0 to _TextKeyCount.
        /// </summary>
        private int _TextKeyPos = 0;
        private int _TextKeyCount = 0;
        private float _BlendTime = 0.3f;
        private float _MaxAlpha = 1f;
        /// <summary>
        /// Stamp of the newest page timer; each TimeRoutine keeps its own copy and acts only if it
        /// still matches, so a new stamp or -1 cancels older timers.
        /// </summary>
        private float _StartVisibleTime;
        private Lanvovio.Mobile.UI.Image IconImage;
        private IHTextBlock _TextArea;
        private IHTextBlock _PointText;
        public string[] TextKeys
        {
            get
            {
                return _TextKeys;
            }
            set
            {
                _TextKeyCount = value.Count();
                _TextKeys = value;
                _TextKeyPos = 0;
                // An empty list also zeroes the fade, so IsBusy turns false.
                if (_TextKeyCount == 0)
                {
                    _InternalAlpha = 0;
                    // A reused block keeps nothing of its previous page.
                    _TextArea.TextKey = null;
                    _PointText.Text = null;
                    IconImage.Texture = null;
                }
                else
                {
                    // A non-empty list starts again at its first page, and setText fills the point
                    // text and icon for that key.
                    _TextArea.TextKey = _TextKeys[_TextKeyPos];
                    setText();
                }
            }
        }
        [XmlTypeConverter(typeof(StyleConverter))]
        public GUIStyle TextStyle
        {
            get
            {
                return Style;
            }
            set
            {
                Style = value;
                setCloseButtonStyle(value);
            }
        }
        public bool IsBusy
        {
            get
            {
                return _InternalAlpha > 0;
            }
        }

        public HighscoreDetailTextBlock(string name = null, float blendTime = 0.3f, bool pauseWhenDisplayed = true, float maxAlpha = 1f)
            : base(name)
        {
            _TextArea = new IHTextBlock();
            _TextArea.HAlign = HorizontalAlignment.Center;
            _TextArea.Size = new Vector2(450, 250);
            _TextArea.Position = new Vector2(0, 225);
            _TextArea.Style = IHData.Instance.RegularText_16;

            _PointText = new IHTextBlock();
            _PointText.HAlign = HorizontalAlignment.Right;
            _PointText.Size = new Vector2(80, 40);
            _PointText.Position = new Vector2(50, 115);
            _PointText.Style = IHData.Instance.PointText_25;

            IconImage = new Lanvovio.Mobile.UI.Image();
            IconImage.VAlign = VerticalAlignment.Top;
            IconImage.HAlign = HorizontalAlignment.Center;
            IconImage.Size = new Vector2(200, 200);
            IconImage.Position = new Vector2(0, 25);

            _PauseWhenDisplayed = pauseWhenDisplayed;
            _MaxAlpha = maxAlpha;
            overridingAlpha = true;
            _BlendTime = blendTime;

            // Both handlers are detached again in Dispose.
            Click += HandleTextBlockClicked;
            StateManager.LevelLoading += onLevelLoading;

            this.AddChild(_TextArea);
            this.AddChild(IconImage);
            this.AddChild(_PointText);

        }
        public override void Dispose()
        {
            StateManager.LevelLoading -= onLevelLoading;
            Click -= HandleTextBlockClicked;
            base.Dispose();
        }
        public void setText()
        {
            // Past the last page nothing changes, so the final page's points and icon stay on
            // screen; an unknown key also leaves them as they were and only writes a console
            // message.
            if (_TextKeyPos < _TextKeyCount)
            {
                if (_TextKeys[_TextKeyPos] == "TEXT_DETAIL_HUNT")
                {   // Jagt
                    _PointText.Text = StateManager.LevelStates.HuntPoints + "";
                    IconImage.Texture = (Texture)Resources.Load("UI/hunting-points");
                }
                else if (_TextKeys[_TextKeyPos] == "TEXT_DETAIL_TRACK")
                {   // Fährten
                    _PointText.Text = StateManager.LevelStates.TrackPoints + "";
                    IconImage.Texture = (Texture)Resources.Load("UI/track-points");
                }
                else if (_TextKeys[_TextKeyPos] == "TEXT_DETAIL_TIME")
                {   // Zeit
                    _PointText.Text = StateManager.LevelStates.TimerPoints + "";
                    IconImage.Texture = (Texture)Resources.Load("UI/time-points");
                }
                else if (_TextKeys[_TextKeyPos] == "TEXT_DETAIL_INFO")
                {   // Info
                    _PointText.Text = StateManager.LevelStates.FeatherPoints + "";
                    IconImage.Texture = (Texture)Resources.Load("UI/info-box-points");
                }
                else if (_TextKeys[_TextKeyPos] == "TEXT_DETAIL_EQUIP")
                {   // Ausrüstung
                    _PointText.Text = StateManager.LevelStates.MiscPoints + "";
                    IconImage.Texture = (Texture)Resources.Load("UI/equipment-points");
                }
                else
                {
                    Console.WriteLine("nope, not defined yet");
                }
            }
        }
        public void setCloseButtonStyle(GUIStyle style)
        {           
            GUIStyle closeButtonStyle = new GUIStyle();
            closeButtonStyle.font = style.font;
            closeButtonStyle.wordWrap = style.wordWrap;
            closeButtonStyle.normal.textColor = style.normal.textColor;
        }
        /// <summary>
        /// Returns whether a page is left after advancing. With three keys at position 2, the step
        /// to 3 returns false and leaves the shown page untouched; from 0 to 1 it returns true,
        /// shows key 1 and restarts the nine-second timer.
        /// </summary>
        public bool NextKey()
        {
            bool hasNextPage = true;

            _TextKeyPos++;
            setText();
            if (_TextKeyPos >= _TextKeyCount)
            {
                hasNextPage = false;
            }
            else
            {
                // A fresh stamp turns any timer started for the previous page into a no-op.
                _StartVisibleTime = Time.timeSinceLevelLoad;
                TouchManager.Instance.StartCoroutine(TimeRoutine(_StartVisibleTime));               
                _TextArea.TextKey = _TextKeys[_TextKeyPos];
                Debug.Log("Act TextKey: " + _TextKeys[_TextKeyPos]);
            }
            return hasNextPage;
        }

        public IEnumerable Show()
        {
            _InternalAlpha = 0;
            // With no keys nothing is shown and the iterator ends after one yield.
            if (_TextKeyCount > 0)
            {
                PlaySound2D(_TextKeys[_TextKeyPos]);
                Visible = true;
                // Freezes scaled time, stops raycasts and announces the pause on the PAUSE
                // channel; EndPause undoes this when the block closes.
                if (_PauseWhenDisplayed)
                {
                    Time.timeScale = 0;
                    RaycastListener.Instance.Active = false;
                    ActionData pData = new ActionData(this, "pause", ActionState.Started, null);
                    pData.Send("PAUSE");
                }
                if (_BlendTime == 0)
                {
                    _InternalAlpha = _MaxAlpha;
                }
                else
                {
                    while (_InternalAlpha < _MaxAlpha)
                    {
                        // With timeScale at 0, deltaTime is 0, so the step is clamped to at least
                        // 0.03 s to keep the fade moving; with a maximum of 1 and a blend of 0.3,
                        // each frame adds at least 0.1, about ten frames.
                        float pDeltaTime = Mathf.Max(Time.deltaTime, 0.03f);
                        _InternalAlpha += _MaxAlpha / _BlendTime * pDeltaTime;
                        yield return 0;
                    }
                }
                // The page timer starts only after the fade has finished.
                _StartVisibleTime = Time.timeSinceLevelLoad;
                TouchManager.Instance.StartCoroutine(TimeRoutine(_StartVisibleTime));
                // The loop can overshoot, so the value is clamped to the maximum before it becomes
                // the drawn Alpha.
                Alpha = Mathf.Min(_InternalAlpha, _MaxAlpha);
                // Keeps the iterator alive until a close hides the block.
                while (Visible)
                {
                    yield return 0;
                }
            }
            yield return 0;
        }
        /// <summary>
        /// Shows the block and starts its timer, but plays no sound, does no fade and does not
        /// pause.
        /// </summary>
        public void showTutorial()
        {
            Visible = true;
            _StartVisibleTime = Time.timeSinceLevelLoad;
            TouchManager.Instance.StartCoroutine(TimeRoutine(_StartVisibleTime));
        }
        private IEnumerator TimeRoutine(float startTimerTime)
        {
            // WaitForSeconds runs on scaled time, so while a pausing block holds timeScale at 0
            // this wait does not elapse and only clicks advance the pages.
            yield return new WaitForSeconds(9);
            {
                if (startTimerTime == _StartVisibleTime)
                {
                    // An expired timer acts like a click and advances one page.
                    HandleTextBlockClicked();
                }
            }
        }
        protected override void DrawInternal()
        {
            // Nothing of the base drawing happens while Alpha is 0 or below.
            if (Alpha > 0)
            {
                base.DrawInternal();
            }
        }
        private void HandleCloseButtonClicked()
        {
            Debug.Log("CLoseButtonClickeld");
            StateManager.ButtonClicked();
            // Hiding comes first, then the pause is undone and Closed listeners are told.
            Visible = false;
            EndPause();
            _Closed?.Invoke();
        }

        /// <summary>
        /// Undoes the pause of a pausing block when it closes.
        /// </summary>
        private void EndPause()
        {
            if (_PauseWhenDisplayed)
            {
                // While the in-game menu is the current UI, time stays frozen and raycasts stay
                // off; the Stopped action is sent in either case.
                if (StateManager.UIType != UIType.IngameMenu)
                {
                    Time.timeScale = 1;
                    RaycastListener.Instance.Active = true;
                }
                ActionData pData = new ActionData(this, "pause", ActionState.Stopped, null);
                pData.Send("PAUSE");
            }
        }

        /// <summary>
        /// Backing delegate for Closed; it is invoked with a null check, so having no listeners is
        /// fine.
        /// </summary>
        private Action _Closed;
        public event System.Action Closed
        {
            add
            {
                _Closed += value;
            }
            remove
            {
                _Closed -= value;
            }
        }
        /// <summary>
        /// Advances a page but, unlike a block click, does not close when the pages run out.
        /// </summary>
        private void HandleTargetClicked()
        {
            StateManager.ButtonClicked();
            NextKey();
        }
        private void HandleTextBlockClicked()
        {
            StateManager.ButtonClicked();
            if (!NextKey())
            {
                // A stamp taken from timeSinceLevelLoad can never be -1, so every pending timer is
                // cancelled.
                _StartVisibleTime = -1f;
                EndPause();
                _Closed?.Invoke();
                this.Visible = false;
            }
        }
        private void PlaySound2D(string key)
        {
            // Clips are looked up under Sounds/ by the text key itself; a missing clip only logs.
            AudioClip pAudioClip = (AudioClip)UnityEngine.Resources.Load("Sounds/" + key);
            if (pAudioClip != null)
            {
                QuestTextPlayer.Instance.PlaySound(pAudioClip, 0.5f);
            }
            else
            {
                Debug.Log("audiofile not found: Sounds/" + key);
            }
        }

        private void onLevelLoading(Level level)
        {
            this.Visible = false;
            // Going through the TextKeys setter with an empty array clears the text, points, icon
            // and fade.
            TextKeys = new string[0];
        }
    }
}
