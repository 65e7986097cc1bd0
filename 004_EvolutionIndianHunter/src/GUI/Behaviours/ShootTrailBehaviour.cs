/*
 * Drives a button that, in combat outside the three hub levels, raises the shoot-trail event, and
 * shows a timed caption in a text block added as the button's child. Initialize hooks the
 * combat-mode, level-loaded and click events, hides the button and builds the caption with two
 * styles; Deinitialize removes those hooks. Entering combat starts one caption for 3 seconds. A
 * click outside the hubs starts the other caption for 5 seconds, then raises
 * StateManager.RaiseShootTrail. Loading a level hides the button, and a coroutine hides the
 * caption when its time runs out unless a newer caption has started.
 */
using Lanvovio;
using Lanvovio.Mobile;
using Evolution.IndianHunter.GUI.Controls;
using UnityEngine;
using Evolution.IndianHunter.GUI.Utilities;
using Lanvovio.Mobile.UI;
using Evolution.IndianHunter.Character.Player;
using Evolution.IndianHunter.World;
using Evolution.IndianHunter.Character.NPC;
using Evolution.IndianHunter.Types;

namespace Evolution.IndianHunter.GUI.Behaviours
{
	public class ShootTrailBehaviour : BehaviourGenericBase<IHButton>
	{
		private IHButton _Target;
		/// <summary>
		/// This is the start time of the newest caption. Each timer coroutine compares its own
		/// start time with it to learn whether it is still the latest.
		/// </summary>
		private float _StartVisibleTime;
		/// <summary>
		/// These are the caption durations in seconds: 3 after entering combat
		/// (ShowNoWindPreviewTitle) and 5 after a click (ShowWithWindPreviewTitle).
		/// </summary>
		float fadeOutTimePreview = 3;
		float fadeOutTimeNoPreview = 5;
		private string[] previewKey;
		private string[] noPreviewKey;
		private float _VisibleTime;
		IHTextBlock title = null;

		public ShootTrailBehaviour(string name = null) {
		}

		protected override void Deinitialize(IHButton target) {
			target.Click -= HandleTargetClicked;
			StateManager.CombatModeChanged -= HandleCombatModeChanged;
			StateManager.LevelLoaded -= HandleLevelLoaded;
			_Target = null;
		}

		private void HandleLevelLoaded(Level obj) {
			_Target.Visible = false;
		}

		GUIStyle previewStyle = null;
		GUIStyle noPreviewStyle = null;

		protected override void Initialize(IHButton target) {
			StateManager.CombatModeChanged += HandleCombatModeChanged;
			StateManager.LevelLoaded += HandleLevelLoaded;
			target.Click += HandleTargetClicked;
			_Target = target;
			_Target.Visible = false;
			
			title = new IHTextBlock(null);
			title.VAlign = VerticalAlignment.Bottom;
			title.Position = new Vector2(400,0);
			title.Size = new Vector2(200,200);

			// Both styles copy the font and word wrap of IHData's RegularText_18 and use the same
			// padding. They differ only in text colour.
			previewStyle = new GUIStyle();
			previewStyle.padding = new RectOffset(65, 30, 47, 30);
			
			previewStyle.font = IHData.Instance.RegularText_18.font;
			previewStyle.wordWrap = IHData.Instance.RegularText_18.wordWrap;
			previewStyle.normal.textColor = new Color(0.99609375f, 0.00390625f, 0.00390625f);

			noPreviewStyle = new GUIStyle();
			noPreviewStyle.font = IHData.Instance.RegularText_18.font;
			noPreviewStyle.wordWrap = IHData.Instance.RegularText_18.wordWrap;
			noPreviewStyle.normal.textColor = new Color(0.00390625f, 0.00390625f,0.99609375f);
			noPreviewStyle.padding = new RectOffset(65, 30, 47, 30);
			
			target.AddChild(title);

			_Target.Visible = false;
		}

		void HandleCombatModeChanged(bool combatMode) {
			if (combatMode) {
				ShowNoWindPreviewTitle();
			}

			// The caption has already been started before this check, so it is set in hub levels
			// too. The button itself stays hidden there.
			if (StateManager.LevelStates.Level.LevelID == LevelID.LEVEL_02_hub || StateManager.LevelStates.Level.LevelID == LevelID.LEVEL_01_hub || StateManager.LevelStates.Level.LevelID == LevelID.LEVEL_00_hub) {
				combatMode = false;
			}
			_Target.Visible = combatMode;
		}

		private void HandleTargetClicked() {
			// Clicks in hub levels are ignored. Elsewhere the caption is switched before the
			// shoot-trail event is raised.
			if (StateManager.LevelStates.Level.LevelID == LevelID.LEVEL_02_hub || StateManager.LevelStates.Level.LevelID == LevelID.LEVEL_01_hub || StateManager.LevelStates.Level.LevelID == LevelID.LEVEL_00_hub) {
				return;
			}
			else {
				ShowWithWindPreviewTitle();
				StateManager.RaiseShootTrail();
			}
		}

		private void ShowNoWindPreviewTitle() {
			title.TextKey = "IH_WITHOUT_WIND";
			title.Style = previewStyle;
			title.Visible = true;
			
			showTitleForXSeconds(fadeOutTimePreview);
		}

		private void ShowWithWindPreviewTitle() {
			title.TextKey = "IH_WITH_WIND";
			title.Style = noPreviewStyle;
			title.Visible = true;
			
			showTitleForXSeconds(fadeOutTimeNoPreview);
		}

		private void showTitleForXSeconds(float VisibleTime) {
			_VisibleTime = VisibleTime;
			// Time.timeSinceLevelLoad serves as a token for the caption. Example: one caption
			// starts at 10.0 for 3 s and another at 11.0 for 5 s. At 13.0 the first coroutine
			// finds 11.0 instead of 10.0 and does nothing; the second hides the caption at 16.0.
			_StartVisibleTime = Time.timeSinceLevelLoad;
			TouchManager.Instance.StartCoroutine(TimeRoutine(_StartVisibleTime));
		}

		private System.Collections.IEnumerator TimeRoutine(float startTimerTime) {
			yield return new WaitForSeconds(_VisibleTime);
			if (startTimerTime == _StartVisibleTime) {
				title.Visible = false;
			}
		}
	}
}
