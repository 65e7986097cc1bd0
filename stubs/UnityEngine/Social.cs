// Stand-in for Unity's Social API with its Game Center platform (UnityEngine.Social, UnityEngine.SocialPlatforms,
// UnityEngine.SocialPlatforms.GameCenter): the player is never signed in, achievements load empty, reports fail.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static partial class Social
	{
		private static readonly ILocalUser _LocalUser = new LocalUser();

		public static ILocalUser localUser { get { return _LocalUser; } }

		public static void LoadAchievements(Action<IAchievement[]> callback) { callback(new IAchievement[0]); }

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { callback(false); }

		public static void ReportScore(long score, string board, Action<bool> callback) { callback(false); }

		public static void ShowAchievementsUI() { }

		public static void ShowLeaderboardUI() { }

		private sealed class LocalUser : ILocalUser
		{
			public bool authenticated { get { return false; } }

			/// <summary>
			/// Sign-in always fails at once, so the player is never authenticated, whereas a real
			/// platform asks its service.
			/// </summary>
			public void Authenticate(Action<bool> callback) { callback(false); }
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface IAchievement
	{
		string id { get; set; }
		double percentCompleted { get; set; }
		bool completed { get; }
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	public partial class GameCenterPlatform
	{
		public static void ShowDefaultAchievementCompletionBanner(bool value) { }
	}
}
