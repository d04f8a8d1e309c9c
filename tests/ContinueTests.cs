/*
 * Drives whole games through Play and checks the offer to continue after a miss, which comes only
 * when the round had a goal and only once per game. Watching a video to its end resumes play with
 * the score kept, while a video closed early or failed turns the buttons back on. With no video at
 * all, the game simply ends. GoalThenMiss scores once at 81, misses at 50 and waits out the miss.
 * The Status of the last "Video started" analytics event tells how a video ended: 0 finished, 1
 * failed, 2 closed.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using Xunit;

public class ContinueTests
{
	private static object LastVideoStatus()
	{
		return Analytics.events.Last(e => e.Key == "Video started").Value["Status"];
	}

	private static AudioSource Music()
	{
		return Play.Find<AudioManager>().bgm;
	}

	private static void GoalThenMiss(Play play)
	{
		play.Shoot(81);
		play.Shoot(50);
		// The panels after a miss are only on screen once this wait has passed, so every caller
		// reads the screen after it.
		play.Do("wait 0.6");
	}

	[Fact]
	public void AFinishedVideoContinuesTheGameWithTheScoreKept()
	{
		using (Play play = Play.Game())
		{
			play.Do("click PlayButton");
			GoalThenMiss(play);
			Assert.Contains("panels: CharScreen, ContinueScreen\n", play.Screen);
			Assert.True(GameObject.Find("FadeEffect") != null);
			play.Do("click WatchButton");
			Assert.DoesNotContain("WatchButton", play.Screen);
			Assert.False(Music().isPlaying);
			// Clicking WatchButton stopped the music; 3.1 seconds is long enough for the video to
			// finish, after which the game is back with the one goal still counted and the music
			// playing.
			play.Do("wait 3.1");
			string screen = play.Screen;
			Assert.Contains("panels: IngamePanel\n", screen);
			Assert.Contains("ScoreText: 01", screen);
			Assert.True(Music().isPlaying);
			Assert.Equal(0, LastVideoStatus());
		}
	}

	[Fact]
	public void TheContinueIsOfferedOnlyAfterAGoalAndOncePerGame()
	{
		using (Play play = Play.Game())
		{
			play.Do("click PlayButton");
			GoalThenMiss(play);
			play.Do("click WatchButton", "wait 3.1");
			// The continue was spent on the video above, so this miss goes straight to
			// GameOverScreen.
			play.Shoot(50);
			play.Do("wait 0.6");
			Assert.Contains("panels: CharScreen, GameOverScreen\n", play.Screen);
			play.Do("click RetryButton");
			// The miss after Retry has no goal before it, so again no continue is offered; only
			// the next game's goal then miss brings the offer back.
			play.Shoot(50);
			play.Do("wait 0.6");
			Assert.Contains("panels: CharScreen, GameOverScreen\n", play.Screen);
			play.Do("click RetryButton");
			GoalThenMiss(play);
			Assert.Contains("panels: CharScreen, ContinueScreen\n", play.Screen);
			Assert.Contains("buttons: WatchButton, SkipButton\n", play.Screen);
		}
	}

	[Fact]
	public void AVideoClosedEarlyOrFailedTurnsTheButtonsBackOnWithItsStatus()
	{
		using (Play play = Play.Game())
		{
			play.Do("click PlayButton");
			GoalThenMiss(play);
			// "ads close" and "ads error" choose how the next video ends, giving status 2 and then
			// 1 below.
			play.Do("ads close", "click WatchButton", "wait 3.1");
			Assert.Equal(2, LastVideoStatus());
			Assert.Contains("buttons: WatchButton, SkipButton\n", play.Screen);
			play.Do("ads error", "click WatchButton", "wait 3.1");
			Assert.Equal(1, LastVideoStatus());
			Assert.Contains("buttons: WatchButton, SkipButton\n", play.Screen);
			play.Do("click SkipButton", "wait 0.5");
			Assert.Contains("panels: CharScreen, GameOverScreen\n", play.Screen);
		}
	}

	[Fact]
	public void WithNoVideoTheGameEndsAndAFailedPlayRequestsAgainTenSecondsLater()
	{
		using (Play play = new Play("GOAL_TUTORIAL=1"))
		{
			play.Do("ads none", "wait 0.5", "click PlayButton");
			GoalThenMiss(play);
			Assert.Contains("panels: CharScreen, GameOverScreen\n", play.Screen);
			play.Do("wait 10", "click RetryButton");
			GoalThenMiss(play);
			play.Do("click WatchButton");
			Ads ads = Play.Find<Ads>();
			ads.PlayVideo();
			Assert.Contains("Video not found", Analytics.events.Last().Key);
			Assert.Contains("buttons: WatchButton, SkipButton\n", play.Screen);
			// The failed play at 760 asks for a video again ten seconds later: 9.5 seconds on it
			// is still not playable, and 0.6 more, 10.1 in all, it is.
			play.Do("wait 9.5");
			Assert.False(ads.isVideoPlayable);
			play.Do("wait 0.6");
			Assert.True(ads.isVideoPlayable);
		}
	}
}
