using System;
using UnityEngine;
using System.IO;
using System.Collections;

public class Share : MonoBehaviour
{
	public event Action onSharingStarted;
	public event Action onSharingCompleted;
	public event Action onSharingFailed;

	// Localization keys

	//	inAppShareText1: "I challenge you to beat my [1] goals! Download now Stop&Goal: [2]"
	private const string SHARE_TEXT = "inAppShareText1";
	private const string SHARE_TEXT_CHALLENGE_PREFIX = "I challenge you to beat my ";
	private const string SHARE_TEXT_CHALLENGE_SUFIX = " goals!";
	private const string SHARE_TEXT_APPLINK_PREFIX = " Download now Stop&Goal: ";
	private const string SHARE_TEXT_APPLINK_SUFIX = "http://link.example/app";

	private	const string SCREENSHOT_PREFIX = "/ScreenShot_";
	private	const string URI_PREFIX = "file:///";
	private	const float WAIT_TIME = 5f;

	private string appPath;
	private string cameraPath;

	void Start()
	{
		appPath = Application.persistentDataPath;

		try {
			AndroidJavaClass env = new AndroidJavaClass("android.os.Environment");
			AndroidJavaObject storageDir = env.CallStatic<AndroidJavaObject>("getExternalStoragePublicDirectory",
				env.GetStatic<string>("DIRECTORY_DCIM"));

			cameraPath = storageDir.Call<string>("getAbsolutePath");

			Debug.Log ("Debug: Cam Folder: " + cameraPath);
		}
		catch (Exception) {
			// An exception will be risen when access to the camera path when android permissions are not activated.
			// We consider it automatically as a null value.
			cameraPath = null;
		}
	}

	public void ShareFriends(int goals)
	{
		if (onSharingStarted != null) {
			onSharingStarted ();
		}
			


		string name = SCREENSHOT_PREFIX + System.DateTime.Now.TimeOfDay.Ticks + ".png";

		// Write the localized share text
		string shareText = Singleton<LanguageManager>.Instance.GetParsedtext(SHARE_TEXT, goals.ToString(), SHARE_TEXT_APPLINK_SUFIX);
			
		// Make the screenChot
		Application.CaptureScreenshot(name);

		// Actually share screen
		StartCoroutine(CaptureAndShare(name, shareText));
	}

	IEnumerator CaptureAndShare(string name, string text)
	{
		// Wait for screenshot
		string screenPath = appPath + "/" + name;
		Debug.Log ("Debug: Final path: "+screenPath);

		float timer_start = Time.realtimeSinceStartup;
		float timer = 0;
		while(!File.Exists(screenPath) && timer < WAIT_TIME)
		{
			timer = Time.realtimeSinceStartup - timer_start;
			yield return new WaitForSeconds(0.1f);
		}

		if (timer >= WAIT_TIME)
		{
			// Failed to share
			if (onSharingFailed != null) {
				onSharingFailed ();
			}
			yield break;
		}


		try
		{
			AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
			AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");

			AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
			AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", URI_PREFIX + screenPath);

			intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), text);
			intentObject.Call<AndroidJavaObject>("setType", "image/png");

			#if !UNITY_EDITOR
			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
			currentActivity.Call("startActivity", intentObject);
			#endif
		}
		catch (Exception e)
		{
			Debug.Log(e.Message);
			if (onSharingFailed != null) {
				onSharingFailed ();
			}
			yield break;
		}

		if (onSharingCompleted != null) {
			onSharingCompleted ();
		}

		// Copy to camera
		if (cameraPath != null)
		{
			try {		
				Directory.CreateDirectory (cameraPath);

				byte[] bytes = File.ReadAllBytes (screenPath);
				File.WriteAllBytes (cameraPath + "/" + name, bytes);
			}
			catch (Exception e) {
				Debug.Log (e.Message);
			}
		}

		yield return 0;
	}
}
