using System;
using Evolution.IndianHunter.GUI.Utilities;
using Evolution.IndianHunter.Types;

namespace Evolution.IndianHunter
{
	/// <summary>
	/// The points of the running level, per category. Reset when a level starts loading.
	/// </summary>
	public sealed class LevelStates : ILevelStates
	{
		private int _HuntPoints;
		private int _TrackPoints;
		private int _MiscPoints;
		private int _FeatherPoints;
		private int _TimerPoints;
		/// <summary>
		/// -1: Points is the sum of the categories (as LevelStatesWrapper).
		/// </summary>
		private int _Points = -1;

		/// <summary>
		/// Raised with the change, positive or negative, whenever a category changes.
		/// </summary>
		public event Action<int> PointsEarned;

		public Level Level { get; private set; }

		public bool Failed { get; set; }

		public int HuntPoints
		{
			get { return _HuntPoints; }
			set { Earn(ref _HuntPoints, value); }
		}

		public int TrackPoints
		{
			get { return _TrackPoints; }
			set { Earn(ref _TrackPoints, value); }
		}

		public int MiscPoints
		{
			get { return _MiscPoints; }
			set { Earn(ref _MiscPoints, value); }
		}

		public int FeatherPoints
		{
			get { return _FeatherPoints; }
			set { Earn(ref _FeatherPoints, value); }
		}

		public int TimerPoints
		{
			get { return _TimerPoints; }
			set { Earn(ref _TimerPoints, value); }
		}

		/// <summary>
		/// The level's score: the sum of the categories times the chosen difficulty's
		/// HighScoreFactor, cut toward zero, unless a total was set.
		/// </summary>
		public int Points
		{
			get
			{
				if (_Points == -1)
					return (int)((_HuntPoints + _TrackPoints + _MiscPoints + _FeatherPoints + _TimerPoints) * Difficulty.Chosen.HighScoreFactor);
				else
					return _Points;
			}
			set { _Points = value; }
		}

		public int ChallengePoints
		{
			get { return Points; }
		}

		/// <summary>
		/// 0 to 5, by the feather limits of the level's LevelSettings that Points reaches.
		/// </summary>
		public int Feathers
		{
			get
			{
				LevelSettings settings = LevelSettings.GetSettings(Level);
				int points = Points;
				if (points >= settings.FiveFeatherLimit) return 5;
				if (points >= settings.FourFeatherLimit) return 4;
				if (points >= settings.ThreeFeatherLimit) return 3;
				if (points >= settings.TwoFeatherLimit) return 2;
				if (points >= settings.OneFeatherLimit) return 1;
				return 0;
			}
		}

		/// <summary>
		/// Starts the sheet of a level: no points, not failed.
		/// </summary>
		public void Reset(Level level)
		{
			Level = level;
			_HuntPoints = _TrackPoints = _MiscPoints = _FeatherPoints = _TimerPoints = 0;
			_Points = -1;
			Failed = false;
		}

		private void Earn(ref int category, int value)
		{
			int points = value - category;
			category = value;
			Action<int> tmp = PointsEarned;
			if (points != 0 && tmp != null) { tmp(points); }
		}
	}
}
