using UnityEngine;
using System.Collections.Generic;

public class AppsflyerStart : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Your Apps Flyer key
		AppsFlyer.init( "YOUR_APPSFLYER_DEV_KEY");
		AppsFlyer.setIsDebug (false);
		AppsFlyer.setAppID ("com.example.stopandgoal");
		
		// Your object name in Unity, method to call on deferred deep linking, onDeferredDeepLinkCallback method name
		AppsFlyer.loadConversionData ("AppsFlyerTrackerCallbacks", "didReceiveConversionData", "didReceiveConversionDataWithError");
		
		// Sent with a null event name and one entry. Add would throw if the same key were added
		// again.
		Dictionary<string, string> valueList = new Dictionary<string, string>();
		valueList.Add(string.Empty, string.Empty);
		AppsFlyer.trackRichEvent(null, valueList);
	}

}
