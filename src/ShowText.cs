/*
 * Animator state behaviour that starts typing on entry by broadcasting StarDialog. It listens for
 * AutotypeFinished and then fires ShowButton on the animator that entered the state. On exit it
 * unsubscribes and clears that trigger.
 */
using UnityEngine;

public class ShowText : StateMachineBehaviour
{
    private const string k_AutotypeFinished = "AutotypeFinished";
    private const string k_StarDialog       = "StarDialog";
    private const string k_ShowButton       = "ShowButton";

    private Animator selectedAnimator;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // The animator is stored here because the AutotypeFinished callback receives no animator
        // of its own.
        selectedAnimator = animator;
        Messenger.AddListener(k_AutotypeFinished, AutotypeFinished);
        Messenger.Broadcast(k_StarDialog);
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Messenger.RemoveListener(k_AutotypeFinished, AutotypeFinished);
        animator.ResetTrigger(k_ShowButton);
    }

    public void AutotypeFinished()
    {
        selectedAnimator.SetTrigger(k_ShowButton);
    }

}
