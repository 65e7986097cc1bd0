using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Evolution.IndianHunter
{
	/// <summary>
	/// The best score of each level, kept in PlayerPrefs under "IH_SCORE_" + level.
	/// </summary>
	public sealed class Highscores
	{
		private readonly Dictionary<Level, int> _Scores = new Dictionary<Level, int>();

		/// <summary>
		/// 0 for a level never finished. A value below the kept score is ignored.
		/// </summary>
		public int this[Level level]
		{
			get
			{
				int score;
				return _Scores.TryGetValue(level, out score) ? score : 0;
			}
			set
			{
				if (value > this[level])
				{
					_Scores[level] = value;
					PlayerPrefs.SetInt("IH_SCORE_" + level, value);
					PlayerPrefs.Save();
				}
			}
		}

		/// <summary>
		/// The sum of the best scores of all levels.
		/// </summary>
		public int OverallScore
		{
			get { return _Scores.Values.Sum(); }
		}
	}
}
