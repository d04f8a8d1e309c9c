/*
 * Animator state behaviour that fires the configured trigger on each mouse press while its state
 * is active.
 */
using UnityEngine;

public class TapToContinue : StateMachineBehaviour
{
    public string trigger;

    private AutoTypeText text;

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (Input.GetMouseButtonDown(0))
        {
            animator.SetTrigger(trigger);
        }

    }
}
