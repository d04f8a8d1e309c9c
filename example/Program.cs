// The host: does what the Unity player does on the phone. It starts the engine stand-in on a data
// folder, loads scene 0 and reads commands, one a line, until quit, the end of input or
// Application.Quit. Each command runs at least one frame.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using FyberPlugin.Internal;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
	public static int Main(string[] args)
	{
		Start(args.Length > 0 ? args[0] : null);
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			if (!Command(line)) break;
		}
		return 0;
	}

	/// <summary>Launches the game on a data folder (null: the default one) at scene 0.</summary>
	public static void Start(string dataFolder)
	{
		Engine.Start(dataFolder);
		Scenes.Register();
		Engine.LoadScene(0);
	}

	/// <summary>Runs one typed command; false once the game should end.</summary>
	public static bool Command(string line)
	{
		string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		string argument = words.Length > 1 ? words[1] : "";
		switch (words.Length == 0 ? "" : words[0])
		{
			case "":
				return true;
			case "quit":
				return false;
			case "tap":
				Engine.Frame(tapped: true);
				break;
			case "wait":
				int frames = (int)Math.Round(double.Parse(argument, CultureInfo.InvariantCulture) / Engine.Step);
				for (int i = 0; i < Math.Max(1, frames) && !Engine.QuitRequested; i++) Engine.Frame();
				break;
			case "click":
				Click(argument);
				Engine.Frame();
				break;
			case "key":
				Engine.Frame(pressed: (KeyCode)Enum.Parse(typeof(KeyCode), argument));
				break;
			case "pause":
			case "resume":
				Engine.Broadcast("OnApplicationPause", words[0] == "pause");
				Engine.Frame();
				break;
			case "ads":
				if (argument == "none") AdNetwork.NoAdOnNextRequest();
				else AdNetwork.NextVideoEnds((AdOutcome)Enum.Parse(typeof(AdOutcome), argument, true));
				Engine.Frame();
				break;
			case "show":
				Console.Write(Show());
				Engine.Frame();
				break;
			default:
				Console.WriteLine("commands: tap, wait SECONDS, click BUTTON, key Escape, pause, resume, ads finish|close|error|none, show, quit");
				return true;
		}
		return !Engine.QuitRequested;
	}

	/// <summary>Presses an active, interactable button of that name: its listeners run.</summary>
	public static void Click(string name)
	{
		Button button = Engine.Objects.Where(o => o.name == name && o.activeInHierarchy)
			.Select(o => o.GetComponent<Button>()).FirstOrDefault(b => b != null && b.enabled && b.interactable);
		if (button == null) Console.WriteLine("no active button " + name);
		else button.onClick.Invoke();
	}

	/// <summary>What the screen shows: the scene, the frame rate, the open panels, each active text,
	/// the buttons that can be pressed and the audio sources' volumes.</summary>
	public static string Show()
	{
		var live = Engine.Objects.Where(o => o.activeInHierarchy).ToList();
		StringBuilder screen = new StringBuilder();
		screen.AppendLine("scene: " + SceneManager.GetActiveScene().name + ", frame rate: " + Application.targetFrameRate);
		screen.AppendLine("panels: " + string.Join(", ", live.Select(o => o.GetComponent<Animator>()).Where(a => a != null && a.GetBool("Open")).Select(a => a.name)));
		foreach (Text text in live.Select(o => o.GetComponent<Text>()).Where(t => t != null && t.text != ""))
		{
			screen.AppendLine("  " + text.name + ": " + text.text);
		}
		screen.AppendLine("buttons: " + string.Join(", ", live.Select(o => o.GetComponent<Button>()).Where(b => b != null && b.interactable).Select(b => b.name)));
		screen.AppendLine("audio: " + string.Join(", ", Engine.Objects.Select(o => o.GetComponent<AudioSource>()).Where(a => a != null)
			.Select(a => a.name + " " + a.volume.ToString("0.00", CultureInfo.InvariantCulture) + (a.isPlaying ? " playing" : ""))));
		return screen.ToString();
	}
}
