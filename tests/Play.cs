using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static: tests run one at a time, each on a fresh data folder.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Launches the game through the host, as `dotnet run --project example` does, on a new data
/// folder, and captures what it prints. Disposing it fails the test if a script threw or a
/// clicked button was not there.
/// </summary>
public sealed class Play : IDisposable
{
	public readonly string Folder = Path.Combine(Path.GetTempPath(), "shootout-tests", Guid.NewGuid().ToString("N"));
	private readonly StringWriter output = new StringWriter();
	private readonly TextWriter console = Console.Out;

	/// <summary>Starts on a folder whose PlayerPrefs hold these KEY=value lines.</summary>
	public Play(params string[] prefs)
	{
		Directory.CreateDirectory(Folder);
		File.WriteAllLines(Path.Combine(Folder, "PlayerPrefs.txt"), prefs);
		Console.SetOut(output);
		Program.Start(Folder);
	}

	/// <summary>A game where the goal tutorial is done, on the start screen of GameLevel.</summary>
	public static Play Game(params string[] prefs)
	{
		Play play = new Play(prefs.Concat(new[] { "GOAL_TUTORIAL=1" }).ToArray());
		play.Do("wait 0.5");
		return play;
	}

	public string Output { get { return output.ToString(); } }
	public string Screen { get { return Program.Show(); } }

	public void Do(params string[] commands)
	{
		foreach (string command in commands) Program.Command(command);
	}

	public void Wait(int frames)
	{
		Do("wait " + (frames * Engine.Step).ToString(CultureInfo.InvariantCulture));
	}

	public static T Find<T>() where T : UnityEngine.Object
	{
		return UnityEngine.Object.FindObjectOfType<T>();
	}

	/// <summary>Waits until the running stopwatch shows that hundredth (after the ball's entry),
	/// then taps: GameManager reads the stopwatch before Crono moves it in that frame.</summary>
	public void StopAt(int hundredths)
	{
		float timer = Find<Crono>().timer;
		int frames = 40;
		while (Hundredths(timer + frames * Engine.Step) != hundredths) frames++;
		Wait(frames);
		Do("tap");
	}

	private static int Hundredths(float timer)
	{
		return (int)((timer - Mathf.Floor(timer)) * 100);
	}

	/// <summary>Calls a ball and stops the watch on that hundredth; then lets the shot play out.</summary>
	public void Shoot(int hundredths)
	{
		Do("tap");
		StopAt(hundredths);
		Do("wait 1.5");
	}

	public int Pref(string key) { return PlayerPrefs.GetInt(key, 0); }

	public void Dispose()
	{
		Console.SetOut(console);
		Directory.Delete(Folder, true);
		Assert.True(Engine.Errors == 0, "a script threw:\n" + Output);
		Assert.DoesNotContain("no active button", Output);
	}
}
