/*
 * Shows a list of localized text keys one at a time in a clickable block, fading it in and, if
 * configured, pausing the game while it is shown. Setting TextKeys restarts at the first key. Show
 * yields once per step: it plays the key's sound, pauses, ramps the alpha up and then waits until
 * the block hides. Each click, or each time-out after _VisibleTime seconds, moves to the next key.
 * After the last key the block raises Closed, hides and ends the pause. When a level starts
 * loading, the block hides and its keys are cleared.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Lanvovio;
using Lanvovio.Mobile;
using Lanvovio.Mobile.UI;
using Lanvovio.Mobile.UI.Converter;
using UnityEngine;
using Evolution.IndianHunter.GUI.Utilities;
using Evolution.IndianHunter.GUI.Controls;
using Evolution.IndianHunter.World;
using Evolution.IndianHunter.Misc;

namespace Evolution.IndianHunter.GUI.Controls
{
	class MultiTextBlock : IHButton
	{
		private string[] _TextKeys;
		/// <summary>
		/// Show's fade raises this value, and IsBusy is true while it is above zero.
		/// </summary>
		private float _InternalAlpha = 0.0f;
		private int _TextKeyPos = 0;
		private int _TextKeyCount = 0;
		private bool _PauseWhenDisplayed;
		private float _BlendTime = 0.3f;
		/// <summary>
		/// Start of the current display period, used by TimeRoutine as a token. It is set to -1
		/// after the last key so that pending routines find no match.
		/// </summary>
		private float _StartVisibleTime;
		private float _MaxAlpha = 1.0f;
		private int _VisibleTime = 9;

		private Action _Closed;

		public string[] TextKeys {
			get {
				return _TextKeys;
			}
			set {
				// Count() throws on null. An empty array leaves TextKey as it was and zeroes the
				// alpha, so Show only yields once.
				_TextKeyCount = value.Count();
				_TextKeys = value;
				_TextKeyPos = 0;
				if (_TextKeyCount == 0) {
					_InternalAlpha = 0.0f;
				}
				else {
					TextKey = _TextKeys[_TextKeyPos];
				}
			}
		}

		[XmlTypeConverter(typeof(StyleConverter))]
		public new GUIStyle TextStyle {
			get { return base.Style; }
			set { base.Style = value; setCloseButtonStyle(value); }
		}

		public bool IsBusy {
			get {
				return _InternalAlpha > 0;
			}
		}

		/// <summary>
		/// The layout parser's constructor: the defaults of the other one.
		/// </summary>
		public MultiTextBlock(string name)
			: this(name, 0.3f) {
		}

		public MultiTextBlock(string name = null, float blendTime = 0.3f, bool pauseWhenDisplayed = true, float maxAlpha = 1, int visibleTime = 9)
			: base(name) {
			_PauseWhenDisplayed = pauseWhenDisplayed;
			_MaxAlpha = maxAlpha;
			overridingAlpha = true;
			_VisibleTime = visibleTime;
			_BlendTime = blendTime;
			Click+=HandleTextBlockClicked;
			// Both subscriptions made here are removed in Dispose.
			StateManager.LevelLoading += onLevelLoading;
		}
		
		public override void Dispose()
		{
			StateManager.LevelLoading -= onLevelLoading;
			Click-=HandleTextBlockClicked;
			base.Dispose();
		}
		
		public void setCloseButtonStyle(GUIStyle style) {
			var closeButtonStyle = new GUIStyle();
			closeButtonStyle.font = style.font;
			closeButtonStyle.wordWrap = style.wordWrap;
			closeButtonStyle.normal.textColor = style.normal.textColor;
		}

		public bool NextKey() {
			bool ret = true;
			_TextKeyPos++;
			// The method returns false once the index passes the last key. Otherwise the next key
			// gets a new display period, its text and its sound. Example: with three keys at index
			// 2, the call moves to 3 and returns false.
			if (_TextKeyPos >= _TextKeyCount) {
				ret = false;
			}
			else {
				_StartVisibleTime = Time.timeSinceLevelLoad;
				TouchManager.Instance.StartCoroutine(TimeRoutine(_StartVisibleTime));
				TextKey = _TextKeys[_TextKeyPos];
				Debug.Log("Act TextKey: " + _TextKeys[_TextKeyPos]);
				PlaySound2D(_TextKeys[_TextKeyPos]);
			}
			return ret;
		}

		public IEnumerable Show() {
			_InternalAlpha = 0.0f;
			if (_TextKeyCount > 0) {
				PlaySound2D(_TextKeys[_TextKeyPos]);
				Visible = true;
				if (_PauseWhenDisplayed) {
					// The pause sets Time.timeScale to 0, turns RaycastListener off and sends a
					// started "pause" action on PAUSE. EndPause reverses these steps.
					Time.timeScale = 0;
					RaycastListener.Instance.Active = false;
					new ActionData(this, "pause", ActionState.Started).Send("PAUSE");
				}
				// A zero blend time starts at full alpha, so the fade loop never divides by it.
				if (_BlendTime == 0) {
					_InternalAlpha = _MaxAlpha;
				}
				while (_InternalAlpha < _MaxAlpha) {
					yield return null;
					// Time.deltaTime is 0 while the time scale is 0, so each frame counts at least
					// 0.03 s. With _BlendTime 0.3 and _MaxAlpha 1, each step adds 0.1, so the fade
					// takes about ten frames.
					float elapsed = Mathf.Max(Time.deltaTime, 0.03f);
					_InternalAlpha += _MaxAlpha / _BlendTime * elapsed;
				}
				_StartVisibleTime = Time.timeSinceLevelLoad;
				TouchManager.Instance.StartCoroutine(TimeRoutine(_StartVisibleTime));
				// Within this class base.Alpha is set only here, capped at _MaxAlpha because the
				// last step can overshoot. DrawInternal draws nothing while base.Alpha is 0.
				base.Alpha = Mathf.Min(_InternalAlpha, _MaxAlpha);
				// The enumerator waits here until a click, a time-out or a level load hides the
				// block.
				while (Visible) {
					yield return null;
				}
			}
			yield return null;
		}

		public void showTutorial()
		{
			Visible=true;
			// Shows the block without Show's fade, sound or pause and starts only the time-out.
			_StartVisibleTime = Time.timeSinceLevelLoad;
			TouchManager.Instance.StartCoroutine(TimeRoutine(_StartVisibleTime));
		}
		
		private System.Collections.IEnumerator TimeRoutine(float startTimerTime) {
			// WaitForSeconds runs on scaled time, so while a pausing block holds Time.timeScale at
			// 0 the time-out does not elapse and only clicks advance the keys.
			yield return new WaitForSeconds(_VisibleTime);
			// Only the routine started for the current display period advances the block. Any
			// later NextKey or showTutorial call gives _StartVisibleTime a new value.
			if (startTimerTime == _StartVisibleTime) {
				HandleTextBlockClicked();
			}
		}

		protected override void DrawInternal() {
			if (base.Alpha > 0) {
				base.DrawInternal();
			}
		}

		private void HandleCloseButtonClicked() {
			StateManager.ButtonClicked();
			Visible = false;
			EndPause();
			if (_Closed != null) {
				_Closed.Invoke();
			}
		}

		/// <summary>
		/// Undoes the pause of a pausing block when it closes.
		/// </summary>
		private void EndPause() {
			if (_PauseWhenDisplayed) {
				// While the in-game menu is the active UI type, the time scale and raycasting are
				// left as they are and only the stop action is sent.
				if (StateManager.UIType != UIType.IngameMenu) {
					Time.timeScale = 1f;
					RaycastListener.Instance.Active = true;
				}
				new ActionData(this, "pause", ActionState.Stopped).Send("PAUSE");
			}
		}

		private void HandleTargetClicked() {
			StateManager.ButtonClicked();
			NextKey();
		}

		public event Action Closed {
			add {
				_Closed += value;
			}
			remove {
				_Closed -= value;
			}
		}

		private void HandleTextBlockClicked() {
			StateManager.ButtonClicked();
			if (!NextKey()) {
				// The value -1 voids any pending TimeRoutine. Closed is raised before the block
				// hides and the pause ends.
				_StartVisibleTime = -1f;
				if (_Closed != null) {
					_Closed.Invoke();
				}
				Visible = false;
				EndPause();
			}
		}

		void PlaySound2D(string key){
			// The clip is looked up under Resources/Sounds by the text key's name. A missing clip
			// is only logged.
			AudioClip aClip = ((AudioClip)Resources.Load("Sounds/" + key));
			if(aClip!=null){
				QuestTextPlayer.Instance.PlaySound(aClip, 0.5f);
			}else{
				Debug.Log("audiofile not found: Sounds/" + key);
			}
		}

        private void onLevelLoading(Level level) {
            this.Visible = false;
            // The empty key array zeroes the alpha, so IsBusy becomes false.
            TextKeys = new string[] { };
        }
	}
}
