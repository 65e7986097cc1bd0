using System;

namespace Evolution.IndianHunter.GUI.Controls
{
	/// <summary>
	/// Shown while StateManager loads a level or leaves one. After a level load it stays until it
	/// is tapped; then it closes, raises LoadingScreenClosed and shows the in-game HUD.
	/// </summary>
	public class LoadingScreen : IHButton
	{
		private Action _LoadingScreenClosed;
		private bool _LevelLoaded;

		public event Action LoadingScreenClosed
		{
			add { _LoadingScreenClosed += value; }
			remove { _LoadingScreenClosed -= value; }
		}

		public LoadingScreen(string name = null)
			: base(name)
		{
			Visible = false;
			StateManager.DataLoading += HandleDataLoading;
			StateManager.DataLoaded += HandleDataLoaded;
			Click += HandleClick;
		}

		public override void Dispose()
		{
			StateManager.DataLoading -= HandleDataLoading;
			StateManager.DataLoaded -= HandleDataLoaded;
			base.Dispose();
		}

		private void HandleDataLoading(string type)
		{
			_LevelLoaded = false;
			Visible = true;
		}

		private void HandleDataLoaded(string type)
		{
			if (type == StateManager.LEVEL_LOADING)
			{
				_LevelLoaded = true;
			}
			else
			{
				Visible = false;
			}
		}

		private void HandleClick()
		{
			if (_LevelLoaded)
			{
				_LevelLoaded = false;
				Visible = false;
				StateManager.ActiveUI = UIState.IngameHUD;
				Action tmp = _LoadingScreenClosed;
				if (tmp != null) { tmp(); }
			}
		}
	}
}
