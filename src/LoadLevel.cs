/*
 * Animator state behaviour that loads the scene named by sceneName as soon as its state is
 * entered.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadLevel : StateMachineBehaviour {

    public string sceneName;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        SceneManager.LoadScene(sceneName);
    }
}
