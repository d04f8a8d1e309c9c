// Stand-in for Unity's application services: Application (data folder, frame rate, quit, and a
// blank PNG in place of the renderer's screenshot), Time at the host's fixed step, Input from the
// host, PlayerPrefs kept in a file of the data folder, Resources read from the Resources folder
// beside the program, Debug, the inspector attributes, yield instructions and SceneManager.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Application
	{
		private static readonly List<string> screenshots = new List<string>();

		/// <summary>A folder of this machine; the host may set it.</summary>
		public static string persistentDataPath { get; set; }

		public static int targetFrameRate { get; set; }

		public static void Quit() { Engine.QuitRequested = true; }

		/// <summary>Written at the end of the frame, as the renderer would.</summary>
		public static void CaptureScreenshot(string filename) { screenshots.Add(filename); }

		internal static void Reset(string dataPath)
		{
			persistentDataPath = dataPath ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "penalty-stopwatch");
			Directory.CreateDirectory(persistentDataPath);
			targetFrameRate = -1;
			screenshots.Clear();
		}

		internal static void WriteScreenshots()
		{
			foreach (string name in screenshots) File.WriteAllBytes(persistentDataPath + "/" + name, BlankPng);
			screenshots.Clear();
		}

		/// <summary>A 1x1 white PNG.</summary>
		private static readonly byte[] BlankPng = Convert.FromBase64String(
			"iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4//8/AAX+Av4N70a4AAAAAElFTkSuQmCC");
	}

	public static class Time
	{
		public static float deltaTime { get { return Engine.Step; } }
		public static float realtimeSinceStartup { get { return (float)Engine.time; } }
	}

	public enum KeyCode { None = 0, Escape = 27 }

	/// <summary>The host's tap is mouse button 0 going down for one frame, and Fire1 held in it.</summary>
	public static class Input
	{
		public static Vector3 mousePosition { get { return Vector3.zero; } }

		public static bool GetMouseButtonDown(int button) { return button == 0 && Engine.tap; }

		public static bool GetButton(string buttonName) { return buttonName == "Fire1" && Engine.tap; }

		public static bool GetKeyDown(KeyCode key) { return key != KeyCode.None && key == Engine.key; }
	}

	/// <summary>Kept in PlayerPrefs.txt in the data folder, one KEY=value a line.</summary>
	public static class PlayerPrefs
	{
		private static readonly Dictionary<string, int> values = new Dictionary<string, int>();

		private static string file { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		public static int GetInt(string key, int defaultValue = 0)
		{
			int value;
			return values.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			values[key] = value;
			File.WriteAllLines(file, values.Select(v => v.Key + "=" + v.Value));
		}

		internal static void Load()
		{
			values.Clear();
			if (!File.Exists(file)) return;
			foreach (string line in File.ReadAllLines(file))
			{
				string[] parts = line.Split('=');
				int value;
				if (parts.Length == 2 && int.TryParse(parts[1].Trim(), out value)) values[parts[0].Trim()] = value;
			}
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		/// <summary>A TextAsset from the Resources folder beside the program, any extension; null if none.</summary>
		public static Object Load(string path)
		{
			string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string folder = Path.GetDirectoryName(full);
			if (!Directory.Exists(folder)) return null;
			string found = Directory.GetFiles(folder, Path.GetFileName(full) + ".*").FirstOrDefault();
			if (found == null) return null;
			return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(found) };
		}
	}

	/// <summary>Unity's console: written to the error stream, apart from what the screen shows.</summary>
	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine("log: " + message); }
	}

	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}

	public class SerializeField : Attribute
	{
	}

	public class HideInInspector : Attribute
	{
	}

	public class RequireComponent : Attribute
	{
		public RequireComponent(Type type) { }
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForEndOfFrame
	{
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public int buildIndex { get; internal set; }
		public string name { get; internal set; }
	}

	/// <summary>Loads happen at the end of the frame, from the scenes that the host registered.</summary>
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { Engine.RequestLoad(sceneName); }

		public static void LoadScene(int sceneBuildIndex) { Engine.RequestLoad(sceneBuildIndex); }

		public static void LoadSceneAsync(string sceneName) { Engine.RequestLoad(sceneName); }

		public static Scene GetActiveScene()
		{
			return new Scene { buildIndex = Engine.activeScene, name = Engine.activeSceneName };
		}
	}
}
