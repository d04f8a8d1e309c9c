// Stand-in for the phone behind AndroidJavaClass and AndroidJavaObject, for the calls the game
// makes: the locale from this machine's LANG, the camera (DCIM) folder under an external-storage
// folder of this machine (EXTERNAL_STORAGE, else "sdcard" in the data folder), Uri and Intent
// objects that hold what was set, and an activity whose startActivity prints the intent (the
// share sheet) and whose moveTaskToBack prints and answers true.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		private readonly string className;
		private readonly Dictionary<string, object> values = new Dictionary<string, object>();

		/// <summary>
		/// The arguments are ignored and no Java object is made in this stub, unlike Unity, which
		/// passes them to the Java constructor.
		/// </summary>
		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className.Replace('/', '.');
		}

		public T Call<T>(string methodName, params object[] args) { return (T)Invoke(methodName, args); }

		public void Call(string methodName, params object[] args) { Invoke(methodName, args); }

		public T CallStatic<T>(string methodName, params object[] args) { return (T)InvokeStatic(methodName, args); }

		public T GetStatic<T>(string fieldName) { return (T)StaticField(fieldName); }

		/// <summary>
		/// Does nothing in this stub, unlike Unity, where Dispose releases the reference to the
		/// Java object.
		/// </summary>
		public void Dispose() { }

		public override string ToString()
		{
			object uri;
			return values.TryGetValue("uri", out uri) ? (string)uri : className;
		}

		private AndroidJavaObject With(string key, object value)
		{
			values[key] = value;
			return this;
		}

		private object Invoke(string method, object[] args)
		{
			switch (className + "." + method)
			{
				case "java.util.Locale.toString":
				case "java.io.File.getAbsolutePath":
					return values["value"];
				case "android.content.Intent.setAction":
					return With("action", args[0]);
				case "android.content.Intent.setType":
					return With("type", args[0]);
				case "android.content.Intent.putExtra":
					return With((string)args[0], args[1]);
				case "android.app.Activity.startActivity":
					AndroidJavaObject intent = (AndroidJavaObject)args[0];
					Console.WriteLine("phone: startActivity(" + string.Join(", ", intent.values.Select(v => v.Key + "=" + v.Value)) + ")");
					return null;
				case "android.app.Activity.moveTaskToBack":
					Console.WriteLine("phone: moveTaskToBack(" + args[0] + ")");
					return true;
			}
			// A call that is not listed throws InvalidOperationException in this stub, unlike
			// Unity, which throws AndroidJavaException.
			throw new InvalidOperationException("AndroidJavaException: no method " + method + " in " + className);
		}

		private object InvokeStatic(string method, object[] args)
		{
			switch (className + "." + method)
			{
				case "java.util.Locale.getDefault":
					string lang = (Environment.GetEnvironmentVariable("LANG") ?? "").Split('.')[0];
					return new AndroidJavaObject("java.util.Locale").With("value", lang == "" || lang == "C" || lang == "POSIX" ? "en_US" : lang);
				case "android.os.Environment.getExternalStoragePublicDirectory":
					string storage = Environment.GetEnvironmentVariable("EXTERNAL_STORAGE") ?? Path.Combine(Application.persistentDataPath, "sdcard");
					return new AndroidJavaObject("java.io.File").With("value", Path.Combine(storage, (string)args[0]));
				case "android.net.Uri.parse":
					return new AndroidJavaObject("android.net.Uri").With("uri", args[0]);
			}
			throw new InvalidOperationException("AndroidJavaException: no static method " + method + " in " + className);
		}

		private object StaticField(string field)
		{
			switch (className + "." + field)
			{
				case "android.os.Environment.DIRECTORY_DCIM": return "DCIM";
				case "android.content.Intent.ACTION_SEND": return "android.intent.action.SEND";
				case "android.content.Intent.EXTRA_STREAM": return "android.intent.extra.STREAM";
				case "android.content.Intent.EXTRA_TEXT": return "android.intent.extra.TEXT";
				case "com.unity3d.player.UnityPlayer.currentActivity": return new AndroidJavaObject("android.app.Activity");
			}
			throw new InvalidOperationException("AndroidJavaException: no field " + field + " in " + className);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
