/*
 * Holds static entry points for AppsFlyer conversion, receipt-validation, deep-link attribution
 * and in-app billing results. Every handler has an empty body, so each result is received and
 * discarded.
 */
using UnityEngine;

public class AppsFlyerTrackerCallbacks: MonoBehaviour {

	// Use this for initialization
	void Start () {
	}

	public static void didReceiveConversionData(string conversionData) 
	{
	}
	
	public static void didReceiveConversionDataWithError(string error) 
	{
		
	}
	
	public static void didFinishValidateReceipt(string validateResult){
		
	}
	
	public static void didFinishValidateReceiptWithError(string error) {
		
	}
	
	public static void onAppOpenAttribution(string validateResult) {
		
	}
	
	public static void onAppOpenAttributionFailure(string error) {
		
	}
	
	static public void onInAppBillingSuccess()
	{
	}
	
	static public void onInAppBillingFailure(string error)
	{
	}
}
