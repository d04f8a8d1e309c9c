// Stand-in for the Play Games sign-in service (GooglePlayGames, .BasicApi, .OurUtils). Sign-in
// succeeds for a local player; every callback arrives on a later frame, never inside the call.
// Unlocked achievements, incremented steps and the best score per leaderboard are kept in memory
// for the run; the achievements and leaderboard UIs print them. Loading a leaderboard where the
// player has no score yet answers no player score.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	/// <summary>
	/// The avatar URL argument is dropped and no picture is kept, unlike the plugin's profile,
	/// which keeps the URL and loads its image from it.
	/// </summary>
	public class PlayGamesUserProfile
	{
		public PlayGamesUserProfile(string displayName, string playerId, string avatarUrl)
		{
			userName = displayName;
			id = playerId;
		}

		public string userName { get; private set; }
		public string id { get; private set; }
	}

	public class PlayGamesLocalUser : PlayGamesUserProfile, ILocalUser
	{
		internal bool signedIn;

		internal PlayGamesLocalUser() : base("Player", "local-player", "") { }

		public bool authenticated { get { return signedIn; } }

		public void Authenticate(Action<bool> callback)
		{
			Engine.Schedule(() =>
			{
				signedIn = true;
				Console.WriteLine("play games: signed in as " + userName);
				callback(true);
			});
		}
	}

	public class PlayGamesPlatform : ISocialPlatform
	{
		internal static PlayGamesPlatform instance;
		private readonly PlayGamesLocalUser user = new PlayGamesLocalUser();
		private readonly HashSet<string> unlocked = new HashSet<string>();
		private readonly Dictionary<string, int> steps = new Dictionary<string, int>();
		private readonly Dictionary<string, long> best = new Dictionary<string, long>();

		public static PlayGamesPlatform Instance { get { return instance ?? (instance = new PlayGamesPlatform()); } }

		public static void Activate() { Social.Active = Instance; }

		public ILocalUser localUser { get { return user; } }

		public void SignOut()
		{
			user.signedIn = false;
			Console.WriteLine("play games: signed out");
		}

		/// <summary>
		/// Steps only add up here and never unlock the achievement, so IsUnlocked stays false
		/// however many arrive, unlike the plugin, where an incremental achievement unlocks once
		/// its steps reach the total.
		/// </summary>
		public void IncrementAchievement(string achievementID, int stepsToIncrement, Action<bool> callback)
		{
			if (user.signedIn) steps[achievementID] = Steps(achievementID) + stepsToIncrement;
			Answer(callback, user.signedIn);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (user.signedIn && progress >= 100.0) unlocked.Add(achievementID);
			Answer(callback, user.signedIn);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (user.signedIn && score > Best(board)) best[board] = score;
			Answer(callback, user.signedIn);
		}

		public void LoadAchievements(Action<IAchievement[]> callback)
		{
			IAchievement[] loaded = unlocked.Select(id => (IAchievement)new Achievement(id)).ToArray();
			Engine.Schedule(() => callback(loaded));
		}

		/// <summary>Answers the player's best reported score on that board, 0 if none.</summary>
		public void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount, LeaderboardCollection collection,
			LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
		{
			long score;
			LeaderboardScoreData data = new LeaderboardScoreData(best.TryGetValue(leaderboardId, out score) ? new Score(score) : null);
			Engine.Schedule(() => callback(data));
		}

		public void ShowAchievementsUI()
		{
			Console.WriteLine("play games: achievements unlocked [" + string.Join(", ", unlocked.OrderBy(a => a)) + "] steps ["
				+ string.Join(", ", steps.OrderBy(s => s.Key).Select(s => s.Key + ": " + s.Value)) + "]");
		}

		public void ShowLeaderboardUI()
		{
			Console.WriteLine("play games: leaderboards [" + string.Join(", ", best.Select(b => b.Key + ": " + b.Value)) + "]");
		}

		public int Steps(string achievementID)
		{
			int count;
			return steps.TryGetValue(achievementID, out count) ? count : 0;
		}

		private long Best(string board)
		{
			long score;
			return best.TryGetValue(board, out score) ? score : 0;
		}

		public bool IsUnlocked(string achievementID) { return unlocked.Contains(achievementID); }

		private static void Answer(Action<bool> callback, bool success)
		{
			if (callback != null) Engine.Schedule(() => callback(success));
		}

		private class Achievement : IAchievement
		{
			public Achievement(string id) { this.id = id; }
			public string id { get; private set; }
			public double percentCompleted { get { return 100.0; } }
		}

		private class Score : IScore
		{
			public Score(long value) { this.value = value; }
			public long value { get; private set; }
		}
	}
}

namespace GooglePlayGames.BasicApi
{
	public enum LeaderboardStart { TopScores, PlayerCentered }

	public enum LeaderboardCollection { Public, Social }

	public enum LeaderboardTimeSpan { Daily, Weekly, AllTime }

	public class LeaderboardScoreData
	{
		internal LeaderboardScoreData(IScore playerScore) { PlayerScore = playerScore; }

		public IScore PlayerScore { get; private set; }
	}
}

namespace GooglePlayGames.OurUtils
{
	public static class PlayGamesHelperObject
	{
		/// <summary>Runs the action on the next frame, on the game's loop.</summary>
		public static void RunOnGameThread(Action action) { Engine.Schedule(action); }
	}
}
