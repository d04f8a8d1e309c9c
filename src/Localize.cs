/*
 * Sets its Text once in Start from a localization key, either raw or with score and record
 * placeholders filled in.
 */
using UnityEngine;
using UnityEngine.UI;

public class Localize : MonoBehaviour {

	public string code;
	public bool parsed;

	private Text mTarget;

	private void Awake()
	{
		if(mTarget == null) 
		{
			mTarget = GetComponent<Text>();
		}
	}
	
	void Start () {
		
		if (parsed)
			mTarget.text = Singleton<LanguageManager>.Instance.GetParsedText (code);
		else
			mTarget.text = Singleton<LanguageManager>.Instance.GetText (code);
	}
}
