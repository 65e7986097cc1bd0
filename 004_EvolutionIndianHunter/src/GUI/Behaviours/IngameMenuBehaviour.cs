using Lanvovio.Mobile;
using Lanvovio.Mobile.UI;

namespace Evolution.IndianHunter.GUI.Behaviours
{
	/// <summary>
	/// Shows its control, the in-game menu, while the UI type is IngameMenu, and hides it otherwise.
	/// </summary>
	public class IngameMenuBehaviour : BehaviourGenericBase<Control>
	{
		private Control _Target;

		protected override void Deinitialize(Control target)
		{
			StateManager.UITypeChanged -= HandleUITypeChanged;
			_Target = null;
		}

		protected override void Initialize(Control target)
		{
			_Target = target;
			target.Visible = StateManager.UIType == UIType.IngameMenu;
			StateManager.UITypeChanged += HandleUITypeChanged;
		}

		private void HandleUITypeChanged(UIType oldType, UIType newType)
		{
			_Target.Visible = newType == UIType.IngameMenu;
		}
	}
}
