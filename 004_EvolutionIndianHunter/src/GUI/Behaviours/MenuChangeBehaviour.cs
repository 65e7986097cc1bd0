using Lanvovio.Mobile;
using Lanvovio.Mobile.UI.Converter;
using Evolution.IndianHunter.GUI.Controls;

namespace Evolution.IndianHunter.GUI.Behaviours
{
	/// <summary>
	/// Switches the menu screen to State when the button is clicked.
	/// </summary>
	public class MenuChangeBehaviour : BehaviourGenericBase<IHButton>
	{
		[XmlTypeConverter(typeof(UIStateConverter))]
		public UIState State { get; set; }

		protected override void Deinitialize(IHButton target)
		{
			target.Click -= HandleTargetClicked;
		}

		protected override void Initialize(IHButton target)
		{
			target.Click += HandleTargetClicked;
		}

		private void HandleTargetClicked()
		{
			StateManager.ActiveUI = State;
		}
	}
}
