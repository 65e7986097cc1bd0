/*
 * Loads the level named by Scene through StateManager.LoadLevel on each click. HandleTargetClicked
 * is virtual so that subclasses can replace what a click does.
 */
using Lanvovio.Mobile;
using Evolution.IndianHunter.GUI.Controls;

namespace Evolution.IndianHunter.GUI.Behaviours
{
	public class SceneChangeBehaviour : BehaviourGenericBase<IHButton>
	{
		protected UIState _State;

		public string Scene { get; set; }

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
		
		protected virtual void HandleTargetClicked()
		{
			// The Scene string is converted to Level by an explicit conversion.
			StateManager.LoadLevel((Level)Scene, true);
		}
	}
}
