/*
 * Lowers the target frame rate to 30 once an idle period has run out or while the app is paused,
 * then raises it again. StartInactivity arms a countdown that Update advances each frame, and
 * EndInactivity cancels it and sets 60. Reset reloads the active scene, and Close signs out, sends
 * the Android task to the back and quits.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class App : MonoBehaviour
{
    [HideInInspector]
    public bool isInactive;
    [HideInInspector]
    public bool isChecking;

    private float inactivityTime;
    private float itimer;

    private int savedFramerate;

    void Start()
    {
        isChecking = false;
        itimer = 0f;
    }

	void Update ()
    {
	    if(isChecking)
        {
            itimer += Time.deltaTime;
            // inactivityTime comes from the last StartInactivity call; with 10, the lock happens
            // on the first frame after more than 10 seconds have added up.
            if (itimer > inactivityTime)
            {
                isInactive = true;
                isChecking = false;
                LockFramerate();
            }
        }
	}

    public void StartInactivity(float inactivityTime)
    {
        itimer = 0f;
        isChecking = true;
        this.inactivityTime = inactivityTime;
    }

    public void EndInactivity()
    {
        isChecking = false;
        isInactive = false;
        UnlockFramerate();
    }

    private void LockFramerate()
    {
        Application.targetFrameRate = 30;
    }

    private void UnlockFramerate()
    {
        Application.targetFrameRate = 60;
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            // The rate in use when the app pauses is saved, so resuming brings back whatever was
            // active, which is 30 if the idle lock had fired.
            savedFramerate = Application.targetFrameRate;
            Application.targetFrameRate = 30;
        }
        else
        {
            Application.targetFrameRate = savedFramerate;
        }
    }

    public void Reset()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void Close()
    {
        SocialServices.SignOut();
        // This goes through the Android UnityPlayer's currentActivity to call moveTaskToBack
        // before Application.Quit.
        using (AndroidJavaClass activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject currentActivity = activity.GetStatic<AndroidJavaObject>("currentActivity");
            currentActivity.Call<bool>("moveTaskToBack", true);
        }
        Application.Quit();
    }
}
