// Stand-in for the AppsFlyer attribution service: each call the game makes is recorded in Log
// and printed.
using System;
using System.Collections.Generic;
using System.Linq;

public static class AppsFlyer
{
	public static readonly List<string> Log = new List<string>();

	public static void init(string devKey) { Record("init " + devKey); }

	/// <summary>
	/// Neither recorded nor printed, whereas in the AppsFlyer SDK this switches its debug logging.
	/// </summary>
	public static void setIsDebug(bool shouldEnable) { }

	public static void setAppID(string appleAppId) { Record("setAppID " + appleAppId); }

	public static void loadConversionData(string callbackObject, string callbackMethod, string callbackFailedMethod)
	{
		Record("loadConversionData " + callbackObject + " " + callbackMethod + " " + callbackFailedMethod);
	}

	public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
	{
		Record("trackRichEvent " + eventName + " {" + string.Join(", ", eventValues.Select(v => v.Key + ": " + v.Value)) + "}");
	}

	private static void Record(string line)
	{
		Log.Add(line);
		Console.WriteLine("appsflyer: " + line);
	}
}
