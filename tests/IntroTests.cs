/*
 * Checks the intro scene and the talking character through Play. The dialog types each line, a tap
 * completes a line and the next tap moves on. The last line, or SkipButton, loads GameLevel, and
 * Escape asks to quit. The language follows LANG with English as the fallback. The character's
 * line is chosen by mode, record and score band.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class IntroTests
{
	private static string Dialog()
	{
		return GameObject.Find("DialogText").GetComponent<Text>().text;
	}

	[Fact]
	public void TheIntroTypesEachLineATapShowsItAllAndTheLastLineLoadsTheGame()
	{
		using (Play play = new Play())
		{
			play.Do("wait 0.1");
			AudioSource crowd = GameObject.Find("Crowd").GetComponent<AudioSource>();
			// The crowd starts below half volume and has reached full volume by about 13 seconds
			// in.
			Assert.True(crowd.volume < 0.5f);
			play.Wait(8);
			// While typing, the whole line is already in the text, with the part not yet typed
			// hidden behind a transparent color tag.
			Assert.StartsWith("Hey, roo<color=#00000000>kie!", Dialog());
			play.Do("tap", "wait 0.1");
			Assert.Equal("Hey, rookie! So you think you can beat me from the penalty spot?", Dialog());
			play.Do("tap", "wait 0.1");
			Assert.StartsWith("Here<color=#00000000> the ball", Dialog());
			play.Do("wait 5");
			Assert.Equal(1f, crowd.volume);
			play.Do("tap", "wait 0.1", "tap", "wait 0.1", "tap", "wait 0.1");
			Assert.Contains("scene: GameLevel", play.Screen);
			Assert.Contains("panels: StartScreen\n", play.Screen);
		}
		using (Play play = new Play())
		{
			play.Do("wait 0.1", "click SkipButton", "wait 1.4");
			Assert.Contains("scene: Intro", play.Screen);
			play.Do("wait 0.2");
			Assert.Contains("scene: GameLevel", play.Screen);
		}
		using (Play play = new Play())
		{
			play.Do("wait 0.1");
			// Escape in the intro gives false from Program.Command and leaves a quit request on
			// Engine.
			Assert.False(Program.Command("key Escape"));
			Assert.True(Engine.QuitRequested);
		}
	}

	[Fact]
	public void TheLanguageComesFromTheDeviceAndFallsBackToEnglish()
	{
		// LANG is process-wide, so it is saved here and put back in the finally block for the
		// tests that run after.
		string lang = Environment.GetEnvironmentVariable("LANG");
		try
		{
			Environment.SetEnvironmentVariable("LANG", "es_ES.UTF-8");
			using (Play play = Play.Game())
			{
				Assert.Contains("BestText: Récord 00", play.Screen);
				play.Do("click PlayButton");
				play.Shoot(81);
				play.Shoot(50);
				play.Do("wait 0.6", "click SkipButton", "wait 0.1");
				Assert.Contains("RecordText: ¡Nuevo récord!", play.Screen);
			}
			// No French texts exist, so the intro falls back to English.
			Environment.SetEnvironmentVariable("LANG", "fr_FR.UTF-8");
			using (Play play = new Play())
			{
				play.Do("wait 3");
				Assert.Equal("Hey, rookie! So you think you can beat me from the penalty spot?", Dialog());
			}
		}
		finally
		{
			Environment.SetEnvironmentVariable("LANG", lang);
		}
	}

	[Fact]
	public void TypingEndsOnTheFullTextForOddAndEvenLengths()
	{
		using (Play play = new Play())
		{
			play.Do("wait 0.1");
			int finished = 0;
			Action count = () => finished++;
			Messenger.AddListener("AutotypeFinished", count);
			// One, four and five characters cover odd and even lengths, and each typing run must
			// end on the full text and fire AutotypeFinished once, three times in all.
			foreach (string text in new[] { "a", "abcd", "abcde" })
			{
				Messenger<string>.Broadcast("SetDialogText", text);
				Messenger.Broadcast("StarDialog");
				play.Do("wait 0.2");
				Assert.Equal(text, Dialog());
			}
			// Messenger's listeners are static and outlive this Play, so the counter is removed
			// before the count is checked.
			Messenger.RemoveListener("AutotypeFinished", count);
			Assert.Equal(3, finished);
		}
	}

	[Fact]
	public void TheCharacterPicksItsLineByModeRecordAndScoreBand()
	{
		using (Play play = Play.Game())
		{
			GameManager game = Play.Find<GameManager>();
			LanguageManager texts = Singleton<LanguageManager>.Instance;
			GameObject charText = Play.Find<GameOver>().charText;
			Func<string, int, string[]> lines = (key, count) => Enumerable.Range(0, count).Select(i => texts.GetParsedText(key + i)).ToArray();
			Action<int, bool, string, int> check = (score, record, key, count) =>
			{
				game.score = score;
				GameOver.IsNewRecord = record;
				charText.SetActive(false);
				// Turning the text off and on makes it pick a new line for the score and record
				// just set.
				charText.SetActive(true);
				Assert.Contains(charText.GetComponent<Text>().text, lines(key, count));
			};
			Play.Find<ScreenManager>().OpenIndependentPanel(game.charScreen);
			// With a record, 8 gives the plain band, 9 the high band and 17 the super-high band;
			// without a record, 16 is already high and 17 super-high.
			check(8, true, "record", 6);
			check(9, true, "recordHigh", 6);
			check(17, true, "recordSuperHigh", 4);
			check(8, false, "result", 4);
			check(16, false, "resultHigh", 4);
			check(17, false, "resultSuperHigh", 4);
			CharTalk main = GameObject.Find("StartCharText").GetComponent<CharTalk>();
			main.gameObject.SetActive(false);
			game.score = 9;
			main.gameObject.SetActive(true);
			Assert.Contains(main.GetComponent<Text>().text, lines("mainHigh", 4));
		}
	}
}
