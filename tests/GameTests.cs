/*
 * Plays the shoot-out through Play's commands and reads the text screen, prefs and analytics
 * output. The tests cover the first-run goal tutorial, scoring with goals worth 1 and perfects
 * worth 2, and levelling up at a score of five. They also cover the game-over screen with its
 * record, the panels each screen keeps open, each level's scoring window, and the share tutorial
 * that opens on a first record. Shoot and StopAt stop the watch at the given value: 81 falls
 * inside the first window, 50 outside, and 0 is a perfect.
 */
using UnityEngine;
using Xunit;

public class GameTests
{
	private static bool Active(string name)
	{
		return GameObject.Find(name) != null;
	}

	[Fact]
	public void TutorialShowsTheWindowLetsAMissRetryAndAGoalStartsTheGame()
	{
		using (Play play = new Play())
		{
			// The 1.6 second wait after SkipButton fits IntroTests, where the GameLevel scene
			// loads between 1.4 and 1.6 seconds after the skip.
			play.Do("wait 0.1", "click SkipButton", "wait 1.6", "click PlayButton", "wait 2.1");
			Assert.True(Active("FingerTap"));
			play.Do("tap", "wait 1.1");
			Assert.Contains("BadGuyText: Stop the watch from 60 up to 99, or from 00 to 40, and you score.", play.Screen);
			play.Do("click TutorialContinue");
			play.StopAt(50);
			play.Do("wait 1.6");
			Assert.Contains("BadGuyText: Missed! Only from 60 to 40", play.Screen);
			play.Do("click TutorialContinue", "wait 0.5", "tap");
			// After the tutorial's miss, a tap puts the ball back for another try.
			Assert.True(Play.Find<BallManager>().currentBall.gameObject.activeInHierarchy);
			play.StopAt(81);
			play.Do("wait 1.6");
			Assert.Contains("BadGuyText: Goal! Between 60 and 40", play.Screen);
			play.Do("click TutorialContinue");
			Assert.Equal(1, play.Pref("GOAL_TUTORIAL"));
			Assert.Contains("analytics: Shooting tutorial completion", play.Output);
			play.Shoot(81);
			// The tutorial's goal already counted as one point, so this first shot of the game
			// proper makes 02.
			Assert.Contains("ScoreText: 02", play.Screen);
		}
	}

	[Fact]
	public void ShootOutScoresGoalsAndPerfectsAndLevelsUpAtFive()
	{
		using (Play play = Play.Game())
		{
			play.Do("click PlayButton");
			play.Shoot(81);
			Assert.Contains("ScoreText: 01", play.Screen);
			play.Shoot(0);
			// A perfect at 0 is worth two points, so the score goes from 01 to 03, and the first
			// perfect opens its tutorial text.
			Assert.Contains("ScoreText: 03", play.Screen);
			Assert.Contains("BadGuyText: Right on 00 is a perfect shot", play.Screen);
			play.Do("click TutorialContinue");
			play.Shoot(81);
			play.Shoot(81);
			play.Do("wait 0.1");
			// Two more goals make 05, which opens the level-up panel after a short wait.
			Assert.Contains("panels: TutorialLevel", play.Screen);
			Assert.Equal(1, play.Pref("MAX_LEVEL_REACHED"));
			play.Do("click LevelContinue", "wait 0.5");
			Assert.Contains("analytics: Perfect finished", play.Output);
			Assert.Contains("analytics: Level up tutorial completion", play.Output);
			string screen = play.Screen;
			Assert.Contains("ScoreText: 05", screen);
			Assert.Contains("LevelName: Level 2", screen);
			Assert.Contains("LevelWindow: 70 and 30", screen);
			Assert.Contains("WindowMin: 70", screen);
		}
	}

	[Fact]
	public void GameOverShowsScoreAndTimeKeepsTheRecordAndRetryStartsAgain()
	{
		using (Play play = Play.Game())
		{
			play.Do("click PlayButton");
			play.Shoot(81);
			play.Shoot(50);
			play.Do("wait 0.6", "click SkipButton", "wait 0.5");
			string screen = play.Screen;
			Assert.Contains("panels: CharScreen, GameOverScreen", screen);
			Assert.Contains("FinalScore: 01", screen);
			Assert.Contains("FinalTime: 01:50\"", screen);
			Assert.True(Active("Record"));
			Assert.Equal(1, play.Pref("PLAYER_SCORE"));
			play.Do("wait 2");
			Assert.True(GameObject.Find("Firework1").GetComponent<ParticleSystem>().isPlaying);
			play.Do("click RetryButton", "wait 0.5");
			// Retry stops the fireworks that game over started.
			Assert.False(GameObject.Find("Firework1").GetComponent<ParticleSystem>().isPlaying);
			screen = play.Screen;
			Assert.Contains("panels: IngamePanel", screen);
			Assert.Contains("ScoreText: 00", screen);
			Assert.Contains("LevelName: Level 1", screen);
			Assert.Equal("Best 01", Play.Find<GameManager>().bestText.text);
			play.Shoot(81);
			play.Shoot(81);
			play.Shoot(50);
			play.Do("wait 0.6", "click SkipButton", "wait 0.5");
			// A score of 02 beats the record of 01 kept in PLAYER_SCORE, so this game over
			// announces a new record.
			Assert.Contains("FinalScore: 02\n  FinalTime: 02:50\"\n  RecordText: New record!\n", play.Screen);
		}
	}

	[Fact]
	public void ScreensKeepOnePanelOpenAndIndependentPanelsOpenOverIt()
	{
		using (Play play = Play.Game())
		{
			Assert.Contains("panels: StartScreen\n", play.Screen);
			play.Do("click PlayButton");
			play.Shoot(0);
			// A perfect as the first shot opens TutorialInfo over IngamePanel, and its two points
			// become the Best 02 seen at the end.
			Assert.Contains("panels: IngamePanel, TutorialInfo\n", play.Screen);
			play.Do("click TutorialContinue", "wait 0.5");
			Assert.Contains("panels: IngamePanel\n", play.Screen);
			play.Shoot(50);
			play.Do("wait 0.6");
			Assert.Contains("panels: CharScreen, ContinueScreen\n", play.Screen);
			play.Do("click SkipButton", "wait 0.5");
			Assert.Contains("panels: CharScreen, GameOverScreen\n", play.Screen);
			Assert.False(Active("ContinueScreen"));
			play.Do("click HomeButton", "wait 0.5");
			Assert.Contains("panels: StartScreen\n", play.Screen);
			Assert.Contains("BestText: Best 02", play.Screen);
		}
	}

	[Fact]
	public void LevelWindowScoresFromMinThroughZeroToMaxAndPerfectOnlyAtZero()
	{
		using (Play play = Play.Game())
		{
			play.Do("click PlayButton", "wait 0.1");
			Level level = Play.Find<Level>();
			int[] min = { 60, 70, 75, 80, 85, 90, 95 };
			int[] max = { 40, 30, 25, 20, 15, 10, 5 };
			// Level i+1 scores from min[i] through 99 and 0 up to max[i], wrapping past zero, and
			// one step outside either end misses. The Next after level 7 leaves the level at 7, as
			// the assert after the loop shows.
			for (int i = 0; i < 7; i++)
			{
				Assert.Equal(i + 1, level.getCurrentLevel());
				Assert.True(level.IsGoal(min[i]) && level.IsGoal(99) && level.IsGoal(0) && level.IsGoal(max[i]));
				Assert.False(level.IsGoal(min[i] - 1) || level.IsGoal(max[i] + 1) || level.IsGoal(50));
				level.Next();
			}
			Assert.Equal(7, level.getCurrentLevel());
			Assert.True(level.IsPerfect(0));
			Assert.False(level.IsPerfect(1) || level.IsPerfect(99));
		}
	}

	[Fact]
	public void PerfectSteppingOverFiveLevelsUpAndAFirstRecordOfSixOpensTheShareTutorial()
	{
		// Both prefs are passed as already set, so neither of those tutorials interrupts the run
		// below.
		using (Play play = Play.Game("PERFECT_TUTORIAL=1", "LEVEL_TUTORIAL=1"))
		{
			play.Do("click PlayButton");
			for (int i = 0; i < 4; i++) play.Shoot(81);
			// Four goals make 04 and the perfect makes 06, stepping over five; the level changes
			// only after the tap and wait below.
			play.Shoot(0);
			Assert.Contains("LevelName: Level 1", play.Screen);
			play.Do("tap", "wait 0.6");
			Assert.Contains("LevelName: Level 2", play.Screen);
			play.StopAt(50);
			play.Do("wait 2", "click SkipButton", "wait 0.5");
			// The score of 06 is the first record, which opens TutorialShare in place of the
			// game-over panels until ShareContinue is clicked.
			Assert.Contains("panels: TutorialShare\n", play.Screen);
			Assert.Contains("ShareScore: 06", play.Screen);
			play.Do("click ShareContinue", "wait 0.5");
			Assert.Contains("panels: CharScreen, GameOverScreen\n", play.Screen);
			Assert.Equal(1, play.Pref("SHARE_TUTORIAL"));
			Assert.Contains("analytics: Share tutorial completion", play.Output);
		}
	}
}
