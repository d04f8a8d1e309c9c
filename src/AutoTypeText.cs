/*
 * Reveals dialog text two characters at a time by moving a transparent-colour rich-text tag
 * forward through the string. Messenger events drive it: SetDialogText loads the text, StarDialog
 * starts typing, and DialogFastForward ends the typing early. AutotypeFinished is broadcast once
 * the full text is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class AutoTypeText : MonoBehaviour {

    private Text uiText;

    private string _text;
    /// <summary>
    /// Setting new text stops any running typing coroutine, clears fast-forward and blanks the
    /// label, so a StarDialog message must follow before the text appears.
    /// </summary>
    public string Text
    {
        set
        {
            _text = value;
            index = 0;
            StopAllCoroutines();
            _fastforward = false;
            uiText.text = string.Empty;
        }
    }

    private bool _fastforward;
    public bool FastForward
    {
        set
        {
            _fastforward = value;
        }
    }

    private int index;

    private const string COLOR_CODE = "<color=#00000000>";
    private const string COLOR_END = "</color>";

    private void Awake()
    {
        uiText = GetComponentInChildren<Text>(true);

        Messenger<string>.AddListener("SetDialogText", SetDialogText);
        Messenger.AddListener("DialogFastForward", DialogFastForward);
        Messenger.AddListener("StarDialog", StarDialog);
    }

    private void OnDestroy()
    {
        Messenger<string>.RemoveListener("SetDialogText", SetDialogText);
        Messenger.RemoveListener("DialogFastForward", DialogFastForward);
        Messenger.RemoveListener("StarDialog", StarDialog);
    }

    public void SetDialogText(string text)
    {
        Text = text;
    }

    public void DialogFastForward()
    {
        FastForward = true;
    }

    public void StarDialog()
    {
        StartCoroutine(Autotype());
    }

    private IEnumerator Autotype()
    {
        bool hasFinished = false;
        // Each step adds 2 to index and inserts the colour tag at that point, so only the first
        // index characters are visible. For a 10-character text, index takes the values 2, 4, 6, 8
        // and 10, and the loop ends after 10 because 10 >= 9.
        while (!hasFinished && !_fastforward)
        {
            index+=2;
            hasFinished = index >= _text.Length - 1;
            // This check skips the Insert when index is already past the end. That happens for
            // texts shorter than two characters, where the first step already finishes the loop.
            if (index <= _text.Length)
            {
                string tempString = _text.Insert(index, COLOR_CODE);
                uiText.text = tempString.Insert(tempString.Length, COLOR_END);
            }
            yield return new WaitForSeconds(0.05f);
        }
        // Whether the loop ended normally or through fast-forward, the plain full text replaces
        // the tagged string and AutotypeFinished is sent.
        uiText.text = _text;
        Messenger.Broadcast("AutotypeFinished");
    }
}
