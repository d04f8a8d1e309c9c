/*
 * Forwards video-ad requests and playback to one provider component at a time. Awake builds one
 * component per inspector entry. A broadcast "OnVideoproviderFailed" marks the current provider
 * failed and schedules a retry in ten seconds, and the next VideoRequest moves on to the following
 * provider.
 */
using System.Collections;
using UnityEngine;

public class Ads : MonoBehaviour {

	public enum Providers { fyber }

	public Providers[] providerArray = new Providers[1];

    int currentProvider;
	private const float REQUEST_RETRY_TIME = 10;
    bool currentProviderFailed;

    IAds[] IAdsArray;

	public bool isVideoPlayable {
		// Reports false while the current provider is marked failed, until a VideoRequest rotates
		// away from it.
		get { return !currentProviderFailed && IAdsArray[currentProvider].isVideoPlayable; }
	}

	void Awake () {

        IAdsArray = new IAds[providerArray.Length];
        for (int iter = 0; iter < providerArray.Length; iter++)
        {
            if (providerArray[iter] == Providers.fyber)
            {
                IAdsArray[iter] = gameObject.AddComponent<Fyberads>();
            }
        }
		Messenger.AddListener ("OnVideoproviderFailed", OnVideoproviderFailed );
	}

	private void OnDestroy() {
		Messenger.RemoveListener("OnVideoproviderFailed", OnVideoproviderFailed);
	}

	public void VideoRequest() {
		if (currentProviderFailed){
			currentProviderFailed = false;
			currentProvider++;
			// Wraps the index round-robin: with three providers, index 2 advances to 0.
			currentProvider = currentProvider % providerArray.Length;
		}
        IAdsArray[currentProvider].VideoRequest();  
	}
	
	public void PlayVideo() {
        IAdsArray[currentProvider].PlayVideo();
    }

	public void OnVideoproviderFailed(){
		currentProviderFailed = true;

		// Cancels any pending retry, so repeated failures leave a single timer rather than
		// several.
		StopAllCoroutines ();
		StartCoroutine (RetryRequest());
	}

	public IEnumerator RetryRequest(){
		yield return new WaitForSeconds(REQUEST_RETRY_TIME);
		VideoRequest ();
	}
}
