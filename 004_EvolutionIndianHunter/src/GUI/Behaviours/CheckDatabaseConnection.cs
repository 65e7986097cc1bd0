/*
 * A button behaviour whose click result depends on DatabaseConnector's open state. When the
 * connection is open, the click switches StateManager.ActiveUI to State. When it is closed, the
 * click shows the panel named by Target and can set a no-connection text on the text block named
 * by TargetTextBlock. Both names are looked up in UIContext.
 */
using System;
using Lanvovio.Mobile.UI;
using Evolution.IndianHunter.GUI.Controls;
using Lanvovio.Mobile.UI.Converter;
using Lanvovio.Mobile;

namespace Evolution.IndianHunter.GUI.Behaviours
{
	class CheckDatabaseConnection : BehaviourGenericBase<IHButton>
	{
 		private string _target;
		public String Target {
			get {
				return this._target;
			}
			set {
				UnityEngine.Debug.Log ("Target: " + value);
				_target = value;
			}
		}
		
		private string _targetTextBlock;
		public String TargetTextBlock {
			get {
				return this._targetTextBlock;
			}
			set {
				_targetTextBlock = value;
			}
		}
		
		private UIState _State;
		
		/// <summary>
		/// Lets State be given as text in XML data and turned into a UIState by UIStateConverter.
		/// </summary>
		[XmlTypeConverter(typeof(UIStateConverter))]
		public UIState State {
			get {
				return _State;
			}
			set {
				_State = value;
			}
		}

		#region implemented abstract members of Lanvovio.Mobile.BehaviourGenericBase[Evolution.IndianHunter.GUI.Controls.IHButton]

		protected override void Deinitialize (IHButton target)
		{
			target.Click -= HandleTargetClicked;
		}

		protected override void Initialize (IHButton target)
		{
			target.Click += HandleTargetClicked;
		}

		#endregion
		
		private void HandleTargetClicked()
		{
			UnityEngine.Debug.Log ("Click");
			// The state is read once, so both branches below see the same value.
			bool databaseOpen = DatabaseConnector.Instance.IsOpened;
			// When Target is null and the connection is closed, the click has no visible effect.
			if (Target != null && !databaseOpen)
            {
                (UIContext.Instance[Target] as Panel).Visible = true;
				if (TargetTextBlock != null)
					(UIContext.Instance[TargetTextBlock] as IHTextBlock).TextKey = "IH_MENU_SERVER_NO_CONNECTION";
			}
			if(databaseOpen)
			{
				StateManager.ActiveUI = State;
			}
		}

	}
}
