// Stand-in for the Unity Analytics service (UnityEngine.Analytics): each custom event is recorded
// and printed, as the service's dashboard would list it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		public static readonly List<KeyValuePair<string, IDictionary<string, object>>> events = new List<KeyValuePair<string, IDictionary<string, object>>>();

		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			events.Add(new KeyValuePair<string, IDictionary<string, object>>(customEventName, eventData));
			string data = eventData == null ? "" : " {" + string.Join(", ", eventData.Select(d => d.Key + ": " + d.Value)) + "}";
			Console.WriteLine("analytics: " + customEventName + data);
		}
	}
}
