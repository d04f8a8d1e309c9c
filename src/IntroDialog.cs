/*
 * Animator state behaviour for one intro dialog line. On entry it sets IsTextIn and broadcasts the
 * localised text for textID to the typing component. While the state is active, a mouse press
 * broadcasts fast-forward and fires FastForwardText. On exit it clears both.
 */
using UnityEngine;

public class IntroDialog : StateMachineBehaviour {

    private const string k_IsTextIn         = "IsTextIn";
    private const string k_SetDialogText    = "SetDialogText";
    private const string k_DialogFastForward= "DialogFastForward";
    private const string k_FastForwardText  = "FastForwardText";
    private const string k_ShowButton       = "ShowButton";

    public string textID;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetBool(k_IsTextIn, true);
        // textID is a key looked up through LanguageManager, and the resulting string reaches
        // AutoTypeText through the SetDialogText message.
        Messenger<string>.Broadcast(k_SetDialogText, Singleton<LanguageManager>.Instance.GetText(textID));
    }

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (Input.GetMouseButtonDown(0))
        {
            Messenger.Broadcast(k_DialogFastForward);
            animator.SetTrigger(k_FastForwardText);

            // Clears any ShowButton trigger still pending from this state.
            animator.ResetTrigger(k_ShowButton);
        }
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.ResetTrigger(k_FastForwardText);
        animator.SetBool(k_IsTextIn, false);
    }

}
