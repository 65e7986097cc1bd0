using Evolution.IndianHunter.GUI.Behaviours;

namespace Evolution.IndianHunter.GUI.Controls
{
	/// <summary>
	/// A button that loads its level. StateManager enables it once the level is unlocked.
	/// </summary>
	public class LevelButton : IHButton
	{
		private readonly SceneChangeBehaviour _Behaviour = new SceneChangeBehaviour();
		private string _Level;

		/// <summary>
		/// The level's scene name, for example "IH_Level_02"; upper-cased it names the level's
		/// saved unlock state.
		/// </summary>
		public string Level
		{
			get { return _Level; }
			set
			{
				_Behaviour.Scene = value;
				_Level = value;
			}
		}

		public LevelButton(string name = null)
			: base(name)
		{
			AddBehaviour(_Behaviour);
			StateManager.LevelButtonCreated(this);
		}
	}
}
