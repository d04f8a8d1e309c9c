/*
 * Checks launch on a fresh data folder, which opens the Intro scene, and with the goal tutorial
 * done, which opens the start screen whose Play button leads in-game.
 */
using Xunit;

public class LaunchTests
{
	[Fact]
	public void FirstLaunchShowsTheIntroThenAPlayerWithTheTutorialDoneGetsTheStartScreen()
	{
		using (Play play = new Play())
		{
			play.Do("wait 1");
			Assert.Contains("scene: Intro", play.Screen);
			Assert.Contains("DialogText: Hey, rookie!", play.Screen);
		}
		// Each Play gets a new folder, so nothing from the first launch carries over.
		using (Play play = Play.Game())
		{
			string screen = play.Screen;
			Assert.Contains("panels: StartScreen", screen);
			Assert.Contains("BestText: Best 00", screen);
			Assert.Contains("Version: 1.0\n", screen);
			Assert.Contains("buttons: PlayButton, SoundButton, LeaderboardButton, AchievementsButton, CloseButton", screen);
			play.Do("click PlayButton");
			Assert.Contains("panels: IngamePanel", play.Screen);
		}
	}
}
