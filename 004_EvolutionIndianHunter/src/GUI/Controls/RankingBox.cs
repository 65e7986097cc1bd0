using System;
using System.Collections.Generic;
using Evolution.Common;
using Evolution.Data;
using Evolution.IndianHunter.Types;
using Lanvovio.Mobile.UI;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Resources = UnityEngine.Resources;

namespace Evolution.IndianHunter.GUI.Controls {
  /// <summary>
  /// Displays a ranking table of the highscore entries surrounding the player.
  /// </summary>
  internal class RankingBox : Lanvovio.Mobile.UI.Control {
    // Main UI components.
    private GUIStyle _HeadStyle;
    private GUIStyle _EntryStyle;
    private IHTextBlock[,] table;

    private HighscoreUser[] highscoreArray;

		/// <summary>
		/// Determines the Column width of the Rank Table
		/// </summary>
    private float _RankWidth = 100;
		/// <summary>
		/// Determines the Column width of the Name Table
		/// </summary>
		private float _NickWidth = 100;
		/// <summary>
		/// Determines the Column width of the Points Table
		/// </summary>
		private float _PointWidth = 100;
		/// <summary>
		/// Determines the Row height of the Table
		/// </summary>
		private float _RowHeight = 40;
		/// <summary>
		/// Determines the Distance between the rows
		/// </summary>
		private float _RowMargin = 10;
		/// <summary>
		/// Determines the X Position in the LocalSpace where the Rank of the Table is placed
		/// </summary>
		private float _RankPositionX = 40;
		/// <summary>
		/// Determines the X Position in the LocalSpace where the Name of the Table is placed
		/// </summary>
		private float _NickPositionX = 155;
		/// <summary>
		/// Determines the X Position in the LocalSpace where the Points of the Table is placed
		/// </summary>
		private float _PointPositionX = 355;

		private IHTextBlock NoInternetText;
		private bool _overall = false;
		public bool Overall
		{
			get
			{
				return _overall;
			}
			set
			{
				_overall = value;
			}
		}
		private enum Row
		{
			Rank = 0,
			Nick = 1,
			Points = 2
		}
    public RankingBox(string name)
        : base(name)
    {
      _HeadStyle = IHData.Instance.RegularText_18;
      _EntryStyle = IHData.Instance.RegularText_18;

      StateManager.ActiveUIChanged += HandleActiveUIChanged;

      // add the background image
			AddChild(new Image(null) {
				FitToParent = true,
				Texture = Resources.Load("UI/Lernbox") as Texture,
				TexturePath = "UI/Lernbox",
				TextureScaleMode = ScaleMode.StretchToFill
			});

			/*
			 *	Push header for the Rank
			 */
			AddChild(new IHTextBlock(null) {
				Style = _HeadStyle,
				TextKey = "IH_RANKING_RANK",
				Position = new Vector2(_RankPositionX, 35),
				Size = new Vector2(_RankWidth, _RowHeight)
			});

			/*
			 *	Push header for the Nick
			 */
			AddChild(new IHTextBlock(null) {
				Style = _HeadStyle,
				TextKey = "IH_RANKING_NAME",
				Position = new Vector2(_NickPositionX, 35),
				Size = new Vector2(_NickWidth, _RowHeight)
			});

			/*
			 *	Push header for the Points
			 */
			AddChild(new IHTextBlock(null) {
				Style = _HeadStyle,
				TextKey = "IH_RANKING_POINTS",
				Position = new Vector2(_PointPositionX, 35),
				Size = new Vector2(_NickWidth, _RowHeight)
			});
			AddChild(NoInternetText = new IHTextBlock(null) {
				Visible = false,
				Style = _HeadStyle,
				TextKey = "IH_MENU_SERVER_NO_CONNECTION",
				VAlign = VerticalAlignment.Center,
				HAlign = HorizontalAlignment.Center,
				Size = new Vector2(200,200)
			});
    }
    private void HandleActiveUIChanged(UIState oldActiveUi, UIState newActiveUi)
    {
			if (newActiveUi == UIState.ChallengeHighscores && !Overall)
			{
				// Do we have an Internet Connection?
				if (DatabaseConnector.Instance.IsOpened)
				{
					// Reset the Table
					this.highscoreArray = null;

					NoInternetText.Visible = false;

					// Get the current PlayerPoints
					int points = StateManager.LevelStates.Points;

					// An unverified session always queries as "Guest", whatever Username holds;
					// only a verified one uses the stored name.
					if (DatabaseConnector.Instance.IsVerified)
					{
						//Get the Playername
						HighscoreUser user = new HighscoreUser();
						string name = DatabaseConnector.Instance.Username ?? "Guest";
						user.SetUser(name, points);
						this.highscoreArray = DatabaseConnector.Instance.GetSurroundingUser(user, StateManager.LevelStates.Level.LevelID, PointType.Overall, 5);
					}
					else
					{
						HighscoreUser user = new HighscoreUser();
						user.SetUser("Guest", points);
						this.highscoreArray = DatabaseConnector.Instance.GetSurroundingUser(user, StateManager.LevelStates.Level.LevelID, PointType.Overall, 5);
					}

				}
				else
				{
					// The table is still built below, but highscoreArray keeps whatever the last
					// lookup left, so an earlier result may reappear.
					NoInternetText.Visible = true;
				}


				this.AddTable();
				this.Visible = true;
			}
			else if (newActiveUi == UIState.Ranking_Main && Overall)
			{
				// Do we have an Internet Connection?
				if (DatabaseConnector.Instance.IsOpened)
				{
					// Reset the Table
					this.highscoreArray = null;

					// Get the current PlayerPoints
					int points = StateManager.Highscores.OverallScore;

					// Without verification the server entry is always named "Guest", whatever
					// Username holds.
					if (DatabaseConnector.Instance.IsVerified)
					{
						//Get the Playername
						HighscoreUser user = new HighscoreUser();
						string name = DatabaseConnector.Instance.Username ?? "Guest";
						user.SetUser(name, points);
						this.highscoreArray = DatabaseConnector.Instance.GetSurroundingUser(user, LevelID.AllLevels, PointType.Overall, 5);
					}
					else
					{
						HighscoreUser user = new HighscoreUser();
						user.SetUser("Guest", points);
						this.highscoreArray = DatabaseConnector.Instance.GetSurroundingUser(user, LevelID.AllLevels, PointType.Overall, 5);
					}

				}else if(StateManager.PlayerData.GetCachedHighscore(LevelID.AllLevels) != null && StateManager.PlayerData.GetCachedHighscore(LevelID.AllLevels).Length > 0){
						//Get the Playername
						string name = DatabaseConnector.Instance.Username ?? "Guest";
						int points = StateManager.Highscores.OverallScore;
						HighscoreUser user = new HighscoreUser();
						user.SetUser(name, points);
					// The cached array is cloned first so the insert below never reorders the
					// stored cache.
					this.highscoreArray = InsertSort( StateManager.PlayerData.GetCachedHighscore(LevelID.AllLevels).Clone() as HighscoreUser[],user);
				}else{
					// With neither a connection nor cached scores, the box stays as it was and no
					// table is built.
					return;
				}


				this.AddTable();
				this.Visible = true;
			}
			else
			{
				this.highscoreArray = null;
				if(table != null){
					foreach(var entry in table){
						if(entry != null){
							// RemoveChild's result is only logged; hiding the entry as well keeps
							// it off screen either way.
							Debug.Log("Removed Child in RankingBox: " + RemoveChild(entry));
							entry.Visible = false;
						}
						
					}
				}
				table = null;
			}

    }

		/// <summary>
		/// Lays the scores from the highschore on the ranking box.
		/// </summary>
		private void AddTable(){
			if(highscoreArray != null && highscoreArray.Length > 0){
				// One row per entry, three cells per row, indexed by the Row enum.
				this.table = new IHTextBlock[highscoreArray.Length, 3];
				for(int i = 0; i < highscoreArray.Length; i++){
					// 1st Column. Displays the Rank 
					table[i, (int)Row.Rank] = new IHTextBlock(null) {
						Style = _EntryStyle,
						Text = highscoreArray[i].Rank.ToString(),
						Position = new Vector2(_RankPositionX, (_RowHeight + _RowMargin) * i + _RowHeight * 2),
						Size = new Vector2(_RankWidth, _RowHeight)
					};

					this.AddChild(table[i, (int)Row.Rank]);

					// 2nd Column. Displays the Nick
					table[i, (int)Row.Nick] = new IHTextBlock(null) {
					Style = _EntryStyle,
						Text = highscoreArray[i].Name,
						Position = new Vector2(_NickPositionX, (_RowHeight + _RowMargin) * i + _RowHeight * 2),
						Size = new Vector2(_NickWidth, _RowHeight)
					};

					AddChild(table[i, (int)Row.Nick]);

					// 3rd Column. Displays the Points
					table[i, (int)Row.Points] = new IHTextBlock(null) {
						Style = _EntryStyle,
						Text = highscoreArray[i].Points > 0 ? highscoreArray[i].Points.ToString() : "",
						Position = new Vector2(_PointPositionX, (_RowHeight + _RowMargin) * i + _RowHeight * 2),
						Size = new Vector2(_PointWidth, _RowHeight)
					};

					AddChild(table[i, (int)Row.Points]);
				}
			}
		}

		/// <summary>
		/// Sort the given array for the given value.
		/// </summary>
		private HighscoreUser[] InsertSort(HighscoreUser[] scores, HighscoreUser newValue){
			Debug.Log(newValue.Name + " " + newValue.Points);
			//Work on a Clone of the Array!
			List<HighscoreUser> highscores = new List<HighscoreUser>(scores);
			for (int i = 0; i < scores.Length; i++) {
				// Equal points never trigger an insert, so a tie leaves the player out of the
				// list.
				if (newValue.Points > scores[i].Points) {
					// Only insert the value if the Users highscore != our calculated highscores!
					if (!newValue.Equals(highscores[i])) {
						// Inserts the given Value into the given position.
						highscores.Insert(i, newValue);
						// Remove the last element from our list.
						highscores.Remove(highscores[highscores.Count - 1]);
					}
					break;
				}
			}
			return highscores.ToArray();
		}

		private bool hasCachedHighscoreData()
		{
			HighscoreUser[] highscoreArray = StateManager.PlayerData.GetCachedHighscore(StateManager.LevelStates.Level.LevelID);
			if (highscoreArray != null && highscoreArray.Length > 0)
			{
				return true;
			}
			return false;
		}
  }
}
