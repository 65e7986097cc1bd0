/*
 * Shows a context button with one weapon's icon. It toggles on clicks of the shared
 * "selectedWeaponButton" and hides after 3 seconds, on a change of selected weapon, or when a
 * "weaponContextClicked" action arrives on GUIINVISIBLE. Clicking it makes its weapon the player
 * character's selected weapon and sends that action, so every WeaponContextBehaviour listening
 * hides its button. Levels listed in InactiveLevels disable the toggle when they load. The Weapon
 * setter writes to _Target, so it needs Initialize to have run; Deinitialize removes every hook
 * Initialize adds.
 */
using System.Linq;
using Evolution.Components.Character;
using Evolution.Components.Character.Items;
using Evolution.IndianHunter.Character.Player;
using Evolution.IndianHunter.GUI.Controls;
using Lanvovio.Mobile;
using Lanvovio.Mobile.UI.Converter;
using UnityEngine;

namespace Evolution.IndianHunter.GUI.Behaviours
{
	public class WeaponContextBehaviour : BehaviourGenericBase<IHButton>
	{
		private IHButton _Target;
		private IHButton selWeaponButton;
		private float _Time;
		private WeaponInfo _Weapon;
		private string _LevelsString;
		private Level[] _InactiveLevels;

        private bool active = false;

		[XmlTypeConverter(typeof(ItemInfoConverter))]
		public Evolution.Components.Character.ItemInfo Weapon {
			get { return _Weapon; }
			set {
				// An item that is not a WeaponInfo leaves _Weapon null, yet its icon is still put
				// on the button.
				_Weapon = value as WeaponInfo;
				if (value != null) {
					_Target.Texture = value.Icon;
				}
			}
		}

		public string InactiveLevels {
			get { return _LevelsString; ; }
			set {
				_LevelsString = value;
				// Splits on semicolons and converts each piece with Level's explicit string
				// conversion; "a;b" yields two entries. An empty string yields one entry, and null
				// throws.
				var levelStrings = value.Split(';');
				_InactiveLevels = new Level[levelStrings.Count()];
				for (int i = 0; i < levelStrings.Count(); i++) {
					_InactiveLevels[i] = (Level)levelStrings[i];
				}
			}
		}

		protected override void Deinitialize(IHButton target) {
			target.Click -= HandleTargetClicked;
			_Target = null;
			selWeaponButton.Click -= HandlerSelectedWeaponButtonClicked;
			selWeaponButton = null;
			EvoApplication.PlayerCharacterChanged -= HandlePlayerCharacterChanged;
			StateManager.LevelLoaded -= HandleLevelLoaded;
			EvoApplication.ActionChannels["GUIINVISIBLE"].Remove(HandleGUIInvisibleAction);
		}

		protected override void Initialize(IHButton target) {
			_Target = target;
			_Target.Visible = false;
			target.Click += HandleTargetClicked;
			selWeaponButton = UIContext.Instance.GetComponent<IHButton>("selectedWeaponButton");
			selWeaponButton.Click += HandlerSelectedWeaponButtonClicked;
			EvoApplication.PlayerCharacterChanged += HandlePlayerCharacterChanged;
			StateManager.LevelLoaded += HandleLevelLoaded;
			EvoApplication.ActionChannels["GUIINVISIBLE"].Add(HandleGUIInvisibleAction);
		}

		private void HandleTargetClicked() {
			StateManager.ButtonClicked();
			((PlayerCharacter)EvoApplication.PlayerCharacter).SelectedWeapon = _Weapon;
			var action = new ActionData(this, "weaponContextClicked", ActionState.On);
			action.Send("GUIINVISIBLE");
		}

		private void HandleLevelLoaded(Level level) {
			// Every level load sets active again: false for a listed level, true for any other.
			// Before the first load active is false, so the toggle does nothing.
			if (_InactiveLevels != null && _InactiveLevels.Contains(level)) {
				active = false;
			}
			else {
				active = true;
			}
		}

		private void HandlerSelectedWeaponButtonClicked() {
			if (active) {
				StateManager.ButtonClicked();
				// A click while hidden shows the button and restarts the 3-second window that
				// InternalUpdate checks. A click while it is shown hides it.
				if (_Target.Visible == false) {
					_Time = Time.time;
					_Target.Visible = true;
				}
				else if (_Target.Visible) {
					_Target.Visible = false;
				}
			}
		}

		private void HandleGUIInvisibleAction(ActionData data) {
			if (data.Name == "weaponcontext") {
				// A "weaponcontext" action turns the toggle on even in a listed level, until the
				// next level load.
				active = true;
			}
			if (data.Name == "weaponContextClicked") {
				_Target.Visible = false;
			}
		}

		private void HandlePlayerCharacterChanged(ICharacter oldCharacter) {
			// Moves the SelectedWeaponChanged subscription from the previous player character to
			// the new one, so weapon changes on the old character no longer hide the button.
			if (oldCharacter != null) {
				((PlayerCharacter)oldCharacter).SelectedWeaponChanged -= HandleSelectedWeaponChanged;
			}
			if ((PlayerCharacter)EvoApplication.PlayerCharacter != null) {
				((PlayerCharacter)EvoApplication.PlayerCharacter).SelectedWeaponChanged += HandleSelectedWeaponChanged;
			}
		}

		void HandleSelectedWeaponChanged(ItemInfo info) {
			_Target.Visible = false;
		}

		protected override void InternalUpdate() {
			// The button is hidden once more than 3 seconds have passed since it was last shown.
			if (Time.time - _Time > 3) {
				_Target.Visible = false;
			}
		}
	}
}
