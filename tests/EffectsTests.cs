/*
 * xUnit tests that drive whole game sessions through Play and check sound, frame rate, shot
 * effects and start-screen animation. Play.Game starts a session and disposing it ends one. Do
 * runs scripted steps such as clicks, taps and waits in seconds. Find gets a live component, and
 * Output and Screen hold what was printed and shown.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EffectsTests
{
	/// <summary>
	/// True if any particle system under the named object is playing. The object must exist, since
	/// Find's result is used at once.
	/// </summary>
	private static bool Playing(string name)
	{
		return GameObject.Find(name).GetComponentsInChildren<ParticleSystem>().Any(p => p.isPlaying);
	}

	private static float[] Volumes(AudioManager audio)
	{
		// Gives the volumes in a fixed order: bgm, crowd, landing, then each soundFX source. The
		// six-value asserts below therefore assume three effect sources.
		return new[] { audio.bgm, audio.crowd, audio.landing }.Concat(audio.soundFX).Select(s => s.volume).ToArray();
	}

	[Fact]
	public void LandingFadesIntoTheMusicAndTheSoundButtonMutesAndRestores()
	{
		using (Play play = Play.Game())
		{
			AudioManager audio = Play.Find<AudioManager>();
			Assert.Equal(0.25f, audio.landing.volume);
			Assert.True(audio.landing.isPlaying);
			play.Do("click PlayButton");
			Assert.Contains("sound: slide on FX1", play.Output);
			Assert.Contains("sound: button on FX2", play.Output);
			// Landing must still be audible at 0.6 s and stopped by 1.1 s. By then bgm has risen
			// to about 0.25 and crowd to about 1.
			play.Do("wait 0.6");
			Assert.True(audio.landing.isPlaying);
			play.Do("wait 0.5");
			Assert.False(audio.landing.isPlaying);
			Assert.InRange(audio.bgm.volume, 0.24f, 0.25f);
			Assert.InRange(audio.crowd.volume, 0.98f, 1f);
			play.Shoot(50);
			play.Do("wait 0.6", "click SoundButton");
			// Muting zeroes all six sources.
			Assert.Equal(new[] { 0f, 0f, 0f, 0f, 0f, 0f }, Volumes(audio));
			play.Do("click SoundButton");
			// Unmuting gives bgm 0.25, crowd 1 and each effect 1. Landing stays 0 because it has
			// already stopped.
			Assert.Equal(new[] { 0.25f, 1f, 0f, 1f, 1f, 1f }, Volumes(audio));
		}
		using (Play play = Play.Game())
		{
			AudioManager audio = Play.Find<AudioManager>();
			// Muting and unmuting on the start screen gives landing back its 0.25, while bgm stays
			// 0 before play.
			play.Do("click SoundButton", "click SoundButton");
			Assert.Equal(new[] { 0f, 1f, 0.25f, 1f, 1f, 1f }, Volumes(audio));
			// When muted before play, the landing track still plays through the fade, but every
			// volume stays 0.
			play.Do("click SoundButton", "click PlayButton", "wait 1.2");
			Assert.True(audio.landing.isPlaying);
			Assert.Equal(new[] { 0f, 0f, 0f, 0f, 0f, 0f }, Volumes(audio));
		}
		using (Play play = Play.Game())
		{
			AudioManager audio = Play.Find<AudioManager>();
			// Muting during the fade keeps everything at 0. Unmuting after the shot gives the
			// faded levels, not the start levels.
			play.Do("click PlayButton", "click SoundButton", "wait 1.2");
			Assert.Equal(new[] { 0f, 0f, 0f, 0f, 0f, 0f }, Volumes(audio));
			play.Shoot(50);
			play.Do("wait 0.6", "click SoundButton", "wait 1.2");
			Assert.False(audio.landing.isPlaying);
			Assert.InRange(audio.bgm.volume, 0.24f, 0.25f);
			Assert.InRange(audio.crowd.volume, 0.98f, 1f);
		}
	}

	[Fact]
	public void TheFrameRateDropsWhenIdleRisesOnATapAndPauseKeepsIt()
	{
		using (Play play = Play.Game())
		{
			// The rate is 30 while idle and 60 after a tap. Pause drops it back to 30 and resume
			// raises it to 60 again.
			Assert.Equal(30, Application.targetFrameRate);
			play.Do("click PlayButton", "tap");
			Assert.Equal(60, Application.targetFrameRate);
			play.Do("pause");
			Assert.Equal(30, Application.targetFrameRate);
			play.Do("resume");
			Assert.Equal(60, Application.targetFrameRate);
		}
	}

	[Fact]
	public void APerfectShotPlaysItsEffectsThatEndAtTheGoalWithTheShakeRestoringPositions()
	{
		using (Play play = Play.Game("PERFECT_TUTORIAL=1"))
		{
			Shake shake = Play.Find<Shake>();
			Vector3 background = shake.bg.position;
			Vector3 net = shake.goal.position;
			play.Do("click PlayButton", "wait 0.9");
			// The rings must be absent at 0.9 s and present by 1.1 s. The tap then removes them.
			Assert.False(GameObject.Find("Rings") != null);
			play.Do("wait 0.2");
			Assert.True(GameObject.Find("Rings") != null);
			play.Do("tap");
			Assert.False(GameObject.Find("Rings") != null);
			play.StopAt(0);
			BallBehaviour ball = Play.Find<BallManager>().currentBall;
			Assert.True(Playing("GrassGeyser") && Playing("TinyExplosion") && ball.GetComponentInChildren<ParticleSystem>().isPlaying);
			Assert.True(GameObject.Find("GroundTrail") != null);
			// The field's material gets the ball's z through "_BallPosition".
			Assert.Equal(ball.transform.position.z, Play.Find<Camp>().GetComponent<Renderer>().material.GetVector("_BallPosition").z);
			play.Do("wait 0.4");
			Assert.True(Playing("Fireworks") && Playing("GoalExplosion") && shake.isShaking);
			Assert.False(Playing("GrassGeyser") || ball.GetComponentInChildren<ParticleSystem>().isPlaying);
			play.Do("wait 1.5");
			// After 1.5 more seconds every effect and the shake have ended.
			Assert.False(Playing("Fireworks") || Playing("GoalExplosion") || shake.isShaking);
			// The positions recorded before play must be exactly the same again.
			Assert.Equal(background, shake.bg.position);
			Assert.Equal(net, shake.goal.position);
		}
	}

	[Fact]
	public void TheStartScreenScrollsItsPictureGlowsItsTextAndShadowsTheScore()
	{
		using (Play play = Play.Game())
		{
			Text tap = GameObject.Find("TapText").GetComponent<Text>();
			play.Do("wait 1");
			// The tap text's alpha is about 0.31 after 1 s and about 1 after 2.5 s.
			Assert.InRange(tap.color.a, 0.3f, 0.32f);
			play.Do("wait 1.5");
			Assert.InRange(tap.color.a, 0.98f, 1f);
			play.Do("wait 7.6");
			// After 10.1 s in all, the sky picture's uv x has scrolled to between 0.9 and 1.
			Assert.InRange(GameObject.Find("Sky").GetComponent<RawImage>().uvRect.x, 0.9f, 1f);
			play.Do("click PlayButton");
			play.Shoot(81);
			Assert.Contains("Shadow: 01", play.Screen);
		}
	}
}
