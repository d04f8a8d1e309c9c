// Stand-in for Unity's social API (UnityEngine.Social and UnityEngine.SocialPlatforms): Social
// routes each call to the active platform, which PlayGamesPlatform.Activate sets.
using System;

namespace UnityEngine
{
	public static class Social
	{
		public static SocialPlatforms.ISocialPlatform Active { get; set; }

		public static SocialPlatforms.ILocalUser localUser { get { return Active.localUser; } }

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Active.ReportProgress(achievementID, progress, callback);
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Active.ReportScore(score, board, callback);
		}

		public static void LoadAchievements(Action<SocialPlatforms.IAchievement[]> callback)
		{
			Active.LoadAchievements(callback);
		}

		public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }

		public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ReportScore(long score, string board, Action<bool> callback);
		void LoadAchievements(Action<IAchievement[]> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}

	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
		string id { get; }
	}

	public interface IAchievement
	{
		string id { get; }
		double percentCompleted { get; }
	}

	public interface IScore
	{
		long value { get; }
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	/// <summary>Only here so that the game's using directive resolves: the Android build never uses
	/// Game Center.</summary>
	public class GameCenterPlatform
	{
	}
}
