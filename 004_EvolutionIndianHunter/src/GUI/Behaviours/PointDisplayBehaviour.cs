using Lanvovio.Mobile;
using Lanvovio.Mobile.UI;

namespace Evolution.IndianHunter.GUI.Behaviours
{
	/// <summary>
	/// Shows the points of the running level as its control's text.
	/// </summary>
	public class PointDisplayBehaviour : BehaviourGenericBase<TextControl>
	{
		private TextControl _Target;

		protected override void Deinitialize(TextControl target)
		{
			_Target = null;
		}

		protected override void Initialize(TextControl target)
		{
			_Target = target;
		}

		protected override void InternalUpdate()
		{
			_Target.Text = StateManager.LevelStates.Points.ToString();
		}
	}
}
