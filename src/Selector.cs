/*
 * Startup router that sends the player to the Intro scene when the GOAL_TUTORIAL PlayerPrefs value
 * is 0 or absent, and to GameLevel otherwise. The key names are public constants so that other
 * code can use the same keys.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Selector : MonoBehaviour {

    public const string NAME_PERFECT_TUTORIAL = "PERFECT_TUTORIAL";
    public const string NAME_LEVEL_TUTORIAL = "LEVEL_TUTORIAL";
    public const string NAME_SHARE_TUTORIAL = "SHARE_TUTORIAL";
    public const string NAME_GOAL_TUTORIAL = "GOAL_TUTORIAL";

	void Start()
    {
        int goalTutorial = PlayerPrefs.GetInt(NAME_GOAL_TUTORIAL, 0);
        
        if (goalTutorial == 0)
        {
            SceneManager.LoadScene("Intro");
        }
        else
        {
            SceneManager.LoadScene("GameLevel");
        }
            
    }
}
