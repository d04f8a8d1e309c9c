/*
 * Plays whole games through Play and checks what reaches Play Games, analytics and AppsFlyer.
 * Shoot taps for a ball and stops the watch on a chosen hundredth: at 81 or 0 the shot scores, and
 * at 50 it misses, which ends the run. Other tests call Achievements, AnalyticServices or Level
 * directly with chosen arguments inside a running game.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Analytics;
using Xunit;

public class ServicesTests
{
	private static PlayGamesPlatform PlayGames { get { return PlayGamesPlatform.Instance; } }

	/// <summary>
	/// Takes the newest event with that name; Last throws if none was sent.
	/// </summary>
	private static IDictionary<string, object> LastEvent(string name)
	{
		return Analytics.events.Last(e => e.Key == name).Value;
	}

	[Fact]
	public void SignInLoadsALargerRecordFromTheLeaderboard()
	{
		// The stored best of 4 shows first; after a larger leaderboard score is reported,
		// App.Reset and half a second reload 30 into both the text and PlayerPrefs.
		using (Play play = Play.Game("PLAYER_SCORE=4"))
		{
			Assert.True(SocialServices.Authenticathed());
			Assert.Contains("BestText: Best 04", play.Screen);
			PlayGames.ReportScore(30, "YOUR_LEADERBOARD_ID", null);
			Play.Find<App>().Reset();
			play.Do("wait 0.5");
			Assert.Contains("BestText: Best 30", play.Screen);
			Assert.Equal(30, play.Pref("PLAYER_SCORE"));
			Assert.Contains("appsflyer: init YOUR_APPSFLYER_DEV_KEY", play.Output);
			Assert.Contains("appsflyer: loadConversionData AppsFlyerTrackerCallbacks didReceiveConversionData didReceiveConversionDataWithError", play.Output);
		}
	}

	[Fact]
	public void AchievementsAreReportedWhileSignedInAndTheButtonsSignInWhenSignedOut()
	{
		using (Play play = Play.Game("PERFECT_TUTORIAL=1", "LEVEL_TUTORIAL=1"))
		{
			play.Do("click PlayButton");
			// The first ball is a miss, which unlocks 21 and 23 and puts one step on 22.
			play.Shoot(50);
			Assert.True(PlayGames.IsUnlocked("ACHIEVEMENT_ID_21") && PlayGames.IsUnlocked("ACHIEVEMENT_ID_23"));
			Assert.Equal(1, PlayGames.Steps("ACHIEVEMENT_ID_22"));
			play.Do("wait 0.6", "click RetryButton");
			play.Shoot(81);
			Assert.True(PlayGames.IsUnlocked("ACHIEVEMENT_ID_01"));
			play.Shoot(0);
			Assert.True(PlayGames.IsUnlocked("ACHIEVEMENT_ID_12"));
			Assert.All(new[] { "02", "03", "04", "05", "06" }, id => Assert.Equal(3, PlayGames.Steps("ACHIEVEMENT_ID_" + id)));
			play.Shoot(81);
			play.Shoot(81);
			play.Do("tap");
			Assert.True(PlayGames.IsUnlocked("ACHIEVEMENT_ID_25"));
			play.StopAt(50);
			play.Do("wait 2.1", "click SkipButton", "click ShareButton");
			Assert.True(PlayGames.IsUnlocked("ACHIEVEMENT_ID_28"));
			// Both buttons print their lists to the output, here the unlocked 28 and a leaderboard
			// best of 5.
			play.Do("click AchievementsButton", "click LeaderboardButton");
			Assert.Contains("ACHIEVEMENT_ID_28", play.Output);
			Assert.Contains("play games: leaderboards [YOUR_LEADERBOARD_ID: 5]", play.Output);

			// While signed out, the next goal leaves 02 at 5 steps, and the Achievements button
			// signs the player back in.
			PlayGames.SignOut();
			play.Do("click RetryButton");
			play.Shoot(81);
			Assert.Equal(5, PlayGames.Steps("ACHIEVEMENT_ID_02"));
			play.Shoot(50);
			play.Do("wait 0.6", "click SkipButton", "click AchievementsButton", "wait 0.1");
			Assert.True(SocialServices.Authenticathed());
		}
	}

	[Fact]
	public void GameOverAfterAVideoSendsTheShootoutValues()
	{
		using (Play play = Play.Game("PLAYER_SCORE=2"))
		{
			play.Do("click PlayButton");
			play.Shoot(81);
			play.Shoot(50);
			// After the miss, the Watch button's video and a 3.1-second wait let the shootout go
			// on with more shots.
			play.Do("wait 0.6", "click WatchButton", "wait 3.1");
			play.Shoot(81);
			play.Shoot(81);
			play.Shoot(50);
			play.Do("wait 0.6");
			IDictionary<string, object> shootout = LastEvent("Shootout finished");
			// One goal before the video and two after give 3, above the stored best of 2, so
			// Highest record reports 3.
			Assert.Equal(new object[] { 3, 0, 3, true, 1, 1, 2, 3, false, true }, shootout.Values.ToArray());
			Assert.Equal(3, LastEvent("Highest record")["Score"]);
		}
	}

	[Fact]
	public void SharingTakesAScreenshotAndOpensTheShareSheetWithTheScore()
	{
		using (Play play = Play.Game())
		{
			play.Do("click PlayButton");
			play.Shoot(81);
			play.Shoot(50);
			play.Do("wait 0.6", "click SkipButton", "click ShareButton", "wait 0.3");
			// Single requires exactly one screenshot; the share intent's stream points into the
			// data folder, while a copy lands under sdcard/DCIM.
			string screenshot = Directory.GetFiles(play.Folder, "ScreenShot_*.png").Single();
			Assert.Contains("phone: startActivity(action=android.intent.action.SEND, android.intent.extra.STREAM=file:///" + play.Folder + "/", play.Output);
			Assert.Contains("android.intent.extra.TEXT=I scored 1 goals in a stopwatch shoot-out. Can you beat me? http://link.example/app, type=image/png)", play.Output);
			Assert.True(File.Exists(Path.Combine(play.Folder, "sdcard", "DCIM", Path.GetFileName(screenshot))));
			Assert.Equal(1, LastEvent("Score shared")["Score"]);
			Assert.Contains("appsflyer: trackRichEvent Score shared {Score: 1}", play.Output);
		}
	}

	[Fact]
	public void GoalStreaksCountGoalsWithinATimeAndUnbrokenPerfects()
	{
		using (Play play = Play.Game())
		{
			Achievements achievements = new Achievements(new SocialServices());
			// Seven calls at 0 plus one at 40 stay short of 17; eight calls at 40, from 8 through
			// 15, unlock it.
			for (int i = 0; i < 7; i++) achievements.goalAchievementCheck(i, 0, false);
			achievements.goalAchievementCheck(8, 40, false);
			Assert.False(PlayGames.IsUnlocked("ACHIEVEMENT_ID_17"));
			for (int i = 1; i < 8; i++) achievements.goalAchievementCheck(8 + i, 40, false);
			Assert.True(PlayGames.IsUnlocked("ACHIEVEMENT_ID_17"));

			achievements.goalAchievementCheck(30, 0, true);
			// The false at 31 comes between perfect goals, and 13 unlocks only once 33 adds
			// another.
			achievements.goalAchievementCheck(31, 0, false);
			achievements.goalAchievementCheck(32, 0, true);
			Assert.False(PlayGames.IsUnlocked("ACHIEVEMENT_ID_13"));
			achievements.goalAchievementCheck(33, 0, true);
			Assert.True(PlayGames.IsUnlocked("ACHIEVEMENT_ID_13"));
		}
	}

	[Fact]
	public void MissAchievementsAtFiftyAndOnePastTheWindow()
	{
		using (Play play = Play.Game())
		{
			Achievements achievements = new Achievements(new SocialServices());
			achievements.missAchievementCheck(1, 42, 60, 40);
			Assert.False(PlayGames.IsUnlocked("ACHIEVEMENT_ID_23") || PlayGames.IsUnlocked("ACHIEVEMENT_ID_24"));
			achievements.missAchievementCheck(1, 59, 60, 40);
			Assert.True(PlayGames.IsUnlocked("ACHIEVEMENT_ID_24"));
			achievements.missAchievementCheck(1, 50, 60, 40);
			Assert.True(PlayGames.IsUnlocked("ACHIEVEMENT_ID_23"));
			// Each of the three misses adds a step to 22, so it ends at 3.
			Assert.Equal(1, PlayGames.Steps("ACHIEVEMENT_ID_22") - 2);
		}
	}

	[Fact]
	public void ShootoutRecordFlagsCompareTheScoreBeforeAndAfterTheVideo()
	{
		using (Play play = Play.Game())
		{
			AnalyticServices analytics = new AnalyticServices();
			analytics.ShootoutEvent(1f, 5, 0, false, 2, 5, 0, 4);
			// The last two values are the record flags, so Skip(8) isolates them; the second
			// call's arguments flip them.
			Assert.Equal(new object[] { true, false }, LastEvent("Shootout finished").Values.Skip(8).ToArray());
			analytics.ShootoutEvent(1f, 5, 0, true, 2, 3, 2, 4);
			Assert.Equal(new object[] { false, true }, LastEvent("Shootout finished").Values.Skip(8).ToArray());
			analytics.ShootoutEvent(1f, 5, 0, true, 2, 5, 0, 4);
			Assert.Equal(new object[] { true, false }, LastEvent("Shootout finished").Values.Skip(8).ToArray());
		}
	}

	[Fact]
	public void LevelFourIsReportedTheFirstTimeOnlyAndAHundredGoalsAtOneHundred()
	{
		using (Play play = Play.Game("MAX_LEVEL_REACHED=2", "ONE_HUNDRED_GOALS=99", "PERFECT_TUTORIAL=1"))
		{
			play.Do("click PlayButton", "wait 0.1");
			Level level = Play.Find<Level>();
			// Level 4 is reached twice, but only the first pass is reported, to both Analytics and
			// AppsFlyer.
			for (int i = 0; i < 3; i++) level.Next();
			level.Reset();
			for (int i = 0; i < 3; i++) level.Next();
			Assert.Single(Analytics.events, e => e.Key == "Reached level");
			Assert.Equal(4, LastEvent("Reached level")["Level"]);
			Assert.Single(AppsFlyer.Log, line => line == "trackRichEvent Reached level {Level : 4}");
			level.Reset();
			// With 99 goals stored, this goal makes 100 and sends the One hundred goals event.
			play.Shoot(0);
			Assert.Contains("trackRichEvent One hundred goals {: }", AppsFlyer.Log);
		}
	}
}
