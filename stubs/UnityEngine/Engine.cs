// Stand-in for the Unity player: loads the scenes that the host registers, sends the scripts'
// messages in Unity's order and runs one frame at a fixed step each time the host asks. An
// exception in a message is printed like Unity's console, counted in Errors, and the frame goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using GooglePlayGames;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>The fixed frame time: exact in binary, so a stop lands on a chosen hundredth.</summary>
		public const float Step = 1f / 64f;

		private static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		private static readonly List<Component> pendingStart = new List<Component>();
		private static readonly List<Tuple<double, int, Action>> scheduled = new List<Tuple<double, int, Action>>();
		private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		private static bool building;
		private static int pendingLoad = -1;

		internal static double time;
		internal static int frameCount;
		internal static bool tap;
		internal static KeyCode key;

		public static int Errors { get; private set; }
		public static bool QuitRequested { get; internal set; }
		internal static int activeScene = -1;
		internal static string activeSceneName { get { return activeScene < 0 ? "" : scenes[activeScene].Key; } }

		/// <summary>The objects of the loaded scene, in the order they were made.</summary>
		public static IEnumerable<GameObject> Objects { get { return objects.Where(o => !o.destroyed).ToList(); } }

		/// <summary>Registers a scene: its build index is the order of registration.</summary>
		public static void AddScene(string name, Action build)
		{
			scenes.Add(new KeyValuePair<string, Action>(name, build));
		}

		/// <summary>A fresh start of the player, as when the app is launched, on a data folder.</summary>
		public static void Start(string dataPath)
		{
			Unload();
			scenes.Clear();
			scheduled.Clear();
			time = 0;
			frameCount = 0;
			Errors = 0;
			QuitRequested = false;
			pendingLoad = activeScene = -1;
			Application.Reset(dataPath);
			PlayerPrefs.Load();
			Analytics.Analytics.events.Clear();
			Social.Active = null;
			PlayGamesPlatform.instance = null;
			FyberPlugin.Internal.AdNetwork.Reset();
			AppsFlyer.Log.Clear();
		}

		public static void LoadScene(int index)
		{
			Unload();
			activeScene = index;
			building = true;
			try { scenes[index].Value(); }
			finally { building = false; }
			foreach (GameObject go in objects.ToArray()) foreach (Component c in go.components.ToArray()) Refresh(c);
		}

		internal static void RequestLoad(string name)
		{
			int index = scenes.FindIndex(s => s.Key == name);
			if (index < 0) throw new ArgumentException("Scene '" + name + "' is not registered");
			pendingLoad = index;
		}

		internal static void RequestLoad(int index) { pendingLoad = index; }

		/// <summary>One frame: Start, Update, service callbacks, coroutines, animators, triggers,
		/// LateUpdate, end-of-frame work, destroys and a pending scene load.</summary>
		public static void Frame(bool tapped = false, KeyCode pressed = KeyCode.None)
		{
			time += Step;
			frameCount++;
			tap = tapped;
			key = pressed;
			for (int i = 0; i < pendingStart.Count; i++)
			{
				Component c = pendingStart[i];
				if (c.live && !c.started)
				{
					c.started = true;
					Send(c, "Start");
				}
			}
			pendingStart.RemoveAll(c => c.started || c.destroyed);
			SendToStarted("Update");
			foreach (var s in scheduled.Where(s => s.Item2 < frameCount && s.Item1 <= time).ToList())
			{
				scheduled.Remove(s);
				Run(s.Item3, "callback");
			}
			foreach (Coroutine co in coroutines.ToList())
			{
				if (co.done || co.wait is WaitForEndOfFrame) continue;
				if (co.wait is WaitForSeconds ? time >= co.until : frameCount > co.frame) Resume(co);
			}
			foreach (Animator animator in LiveComponents<Animator>()) animator.Tick(Step);
			Physics.Simulate();
			SendToStarted("LateUpdate");
			foreach (Coroutine co in coroutines.Where(c => c.wait is WaitForEndOfFrame).ToList()) if (!co.done) Resume(co);
			Application.WriteScreenshots();
			foreach (Object o in destroyQueue.ToList()) Remove(o);
			destroyQueue.Clear();
			if (pendingLoad >= 0)
			{
				int index = pendingLoad;
				pendingLoad = -1;
				LoadScene(index);
			}
			tap = false;
			key = KeyCode.None;
		}

		/// <summary>Sends a message with an argument to every live script, as Unity does with
		/// OnApplicationPause.</summary>
		public static void Broadcast(string message, object argument)
		{
			foreach (MonoBehaviour m in LiveComponents<MonoBehaviour>()) Send(m, message, argument);
		}

		/// <summary>Sends a message to the live scripts of one object, as SendMessage does.</summary>
		internal static void SendToObject(GameObject go, string message, object argument = null)
		{
			foreach (MonoBehaviour m in go.components.OfType<MonoBehaviour>().Where(s => s.live).ToList()) Send(m, message, argument);
		}

		internal static List<T> LiveComponents<T>()
		{
			return objects.ToList().SelectMany(o => o.components.ToList()).Where(c => c.live).OfType<T>().ToList();
		}

		private static void SendToStarted(string message)
		{
			foreach (Component c in LiveComponents<MonoBehaviour>()) if (c.live && c.started) Send(c, message);
		}

		/// <summary>Runs an action from a service on a later frame, after the given game time.</summary>
		internal static void Schedule(Action action, float delay = 0f)
		{
			scheduled.Add(Tuple.Create(time + delay, frameCount, action));
		}

		/// <summary>Brings a component's state in line with its object: Awake once the object is
		/// active, then OnEnable or OnDisable as it becomes live or not. Nothing while a scene is
		/// being built.</summary>
		internal static void Refresh(Component c)
		{
			if (building || c.destroyed || c.gameObject.destroyed) return;
			if (!c.awoken && c.gameObject.activeInHierarchy)
			{
				c.awoken = true;
				Send(c, "Awake");
			}
			bool live = c.awoken && c.gameObject.activeInHierarchy && c.isEnabled && !c.destroyed;
			if (live == c.live) return;
			c.live = live;
			c.OnLive(live);
			if (live)
			{
				Send(c, "OnEnable");
				if (!c.started) pendingStart.Add(c);
			}
			else
			{
				Send(c, "OnDisable");
				if (!c.gameObject.activeInHierarchy) StopCoroutines(c);
			}
		}

		internal static void Refresh(GameObject go)
		{
			foreach (Component c in go.components.ToArray()) Refresh(c);
			foreach (Transform child in go.transform.children.ToArray()) Refresh(child.gameObject);
		}

		internal static void StopCoroutines(Component c)
		{
			foreach (Coroutine co in coroutines.Where(co => co.owner == c)) co.done = true;
			coroutines.RemoveAll(co => co.owner == c);
		}

		internal static void Resume(Coroutine co)
		{
			try
			{
				if (co.routine.MoveNext())
				{
					co.wait = co.routine.Current;
					co.frame = frameCount;
					if (co.wait is WaitForSeconds) co.until = time + ((WaitForSeconds)co.wait).seconds;
					return;
				}
			}
			catch (Exception e)
			{
				Report(e, co.owner + " coroutine");
			}
			co.done = true;
			coroutines.Remove(co);
		}

		private static void Remove(Object o)
		{
			GameObject go = o as GameObject;
			if (go != null)
			{
				if (go.destroyed) return;
				foreach (Transform child in go.transform.children.ToArray()) Remove(child.gameObject);
				foreach (Component c in go.components.ToArray()) Remove(c);
				go.destroyed = true;
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				objects.Remove(go);
				return;
			}
			Component component = (Component)o;
			if (component.destroyed) return;
			if (component.live)
			{
				component.live = false;
				component.OnLive(false);
				Send(component, "OnDisable");
			}
			if (component.awoken) Send(component, "OnDestroy");
			StopCoroutines(component);
			component.destroyed = true;
			if (!(component is Transform)) component.gameObject.components.Remove(component);
		}

		private static void Unload()
		{
			foreach (GameObject go in objects.ToList()) Remove(go);
			objects.Clear();
			coroutines.Clear();
			pendingStart.Clear();
			destroyQueue.Clear();
		}

		internal static void Send(Component c, string message, params object[] args)
		{
			if (!(c is MonoBehaviour)) return;
			MethodInfo method = FindMethod(c.GetType(), message);
			if (method == null) return;
			try
			{
				method.Invoke(c, method.GetParameters().Length == 0 ? null : args);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException, c.GetType().Name + "." + message);
			}
		}

		/// <summary>A message method of any access, declared on the type or a base type.</summary>
		internal static MethodInfo FindMethod(Type type, string message)
		{
			string key = type.FullName + ":" + message;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == message && m.GetParameters().Length <= 1);
			}
			methods[key] = found;
			return found;
		}

		internal static void Run(Action action, string what)
		{
			try { action(); }
			catch (Exception e) { Report(e, what); }
		}

		internal static void Report(Exception e, string where)
		{
			Errors++;
			Console.Error.WriteLine("Exception in " + where + ": " + e);
		}
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal int frame;
		internal double until;
		internal bool done;
	}
}
