/*
 * Hides a control on the levels listed in Levels and dims it to MinAlpha while a GUIINVISIBLE
 * action is on. Initialize saves the control's alpha and subscribes to level loading and the
 * GUIINVISIBLE channel, and Deinitialize removes both handlers, so the two calls must be paired.
 * _Active is set by level loads and by matching named actions, and it decides whether dimming
 * touches the control. forceInvisible records an On so that a later reactivation dims the control
 * at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lanvovio.Mobile;
using Lanvovio.Mobile.UI;

namespace Evolution.IndianHunter.GUI.Behaviours
{
    public class InactiveBehaviour : BehaviourGenericBase<Control>
    {
		public static float MinAlpha = 0.1f;

		private Control _Target = null;

		private String _LevelsString;
		public String Levels
        {
            get
            {
                return _LevelsString;
            }
            set
            {
                _LevelsString = value;

				// A null value throws here; "A;B" gives two levels, and an empty string still
				// yields one element to cast.
				String[] levelNames = value.Split(';');

				_Levels = new Level[levelNames.Count()];

                for (int i = 0; i < levelNames.Count(); ++i)
                {
					_Levels[i] = (Level)(levelNames[i]);
                }
            }
        }

		private String _ActionName;
		public String ActionName
		{
			get => _ActionName;
			set => _ActionName = value;
		}

		private Level[] _Levels;
		private float _OriginalAlpha;

		private bool _Active = true;
		private bool forceInvisible = false;
		private bool _fixedAlpha = false;

		public bool FixedAlpha
		{
			get
			{
				return _fixedAlpha;
			}

			set
			{
				UnityEngine.Debug.Log("Setting Fixed ALpha  ");
				_fixedAlpha = value;
			}
		}


		protected override void Deinitialize(Control target)
		{
			_Target = null;

			StateManager.LevelLoading -= this.HandleLevelLoading;

			EvoApplication.ActionChannels["GUIINVISIBLE"].Remove(HandleGUIInvisibleAction);
		}

        protected override void Initialize(Control target)
        {
			_Target = target;

			// This is the alpha restored on a level change or an Off, until an On overwrites it.
			_OriginalAlpha = target.Alpha;

			StateManager.LevelLoading += this.HandleLevelLoading;

			EvoApplication.ActionChannels["GUIINVISIBLE"].Add(HandleGUIInvisibleAction);
		}

		public void HandleLevelLoading(Level level)
		{
			// With no Levels set, level loads leave the control untouched.
			if (_Levels != null)
			{
        		if (_Levels.Contains(level))
				{
					_Target.Visible = false;
					_Active = false;
				}
				else
				{
					_Target.Visible = true;
					_Active = true;
					_Target.Alpha = _OriginalAlpha;
				}
			}
		}

		private void HandleGUIInvisibleAction(ActionData data)
		{
			if(data.Name == null)
			{
				// if fixedAlpha is true, minAlpha is only set when
				// the actionName == this.actionName

				// if fixedAlpha is false, we should set alpha with every GuiInvisible action

				if (!FixedAlpha)
				{
					if (data.State == ActionState.On)
					{
						if (_Active)
						{
							// Saved here so Off can restore it; a control already dimmed
							// keeps the alpha saved before.
							if (_Target.Alpha != MinAlpha)
								_OriginalAlpha = _Target.Alpha;
							_Target.Alpha = MinAlpha;
						}
						// This is recorded even when the control is inactive, so a matching named
						// action can dim it later.
						forceInvisible = true;
					}
					else if (data.State == ActionState.Off)
					{
						forceInvisible = false;
						if (_Active)
						{
							_Target.Alpha = _OriginalAlpha;
						}
					}
					else
					{
						UnityEngine.Debug.Log("unexpected state for invisible gui");
					}
                }
			}
			else if (ActionName != null && ActionName == data.Name)
			{
				_Active = true;
				_Target.Visible = true;

				if (forceInvisible)
				{
					if (_Target.Alpha != MinAlpha)
						_OriginalAlpha = _Target.Alpha;
					_Target.Alpha = MinAlpha;
				}
				else
				{
					_Target.Alpha = _OriginalAlpha;
				}
			}
		}
	}
}
