/*
 * Menu controller: LoadLevel fires the fadeOut trigger, Update waits 1.5 seconds, and then the
 * chosen scene starts loading asynchronously. The Escape key quits the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuManager : MonoBehaviour {

    private string level;
    private bool fading;
    private bool loading;
    private float timer;

    public Animator fade;

    private void Update()
    {
        if (fading)
        {
            timer += Time.deltaTime;
            if (timer >= 1.5f)
            {
                loading = true;
                fading = false;
            }
        }

        if (loading)
        {
            SceneManager.LoadSceneAsync(level);
            loading = false;
        }

        if (Input.GetKeyDown(KeyCode.Escape))
            Application.Quit();
    }

    public void LoadLevel(string lvl)
    {
        // Requests made while a fade or a load is underway are ignored, so the first requested
        // scene wins.
        if (!loading && !fading)
        {
            level = lvl;
            fading = true;
            fade.SetTrigger("fadeOut");
        }
    }
}
