/*
 * Fills a UI Text with a randomly picked localized line from the LanguageManager, chosen by the
 * player's score from the GameManager. Awake caches the Text and the GameManager, and each
 * OnEnable then picks a key family and appends a random index to form the lookup key. The main
 * type splits at a score of 8, while the end type also checks GameOver.IsNewRecord and splits at 8
 * and 16.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharTalk : MonoBehaviour
{
	/// <summary>
	/// Selects which key families OnEnable draws from; any value outside these two falls to the
	/// default branch and uses the main family.
	/// </summary>
	public enum CharTalkType
	{
		end,
		main
	}

	public CharTalkType charTalkType = CharTalkType.main;

	private Text mTarget;
	private GameManager gameManager;

	// Balance 		--> 8
	// Noob zone 	--> 8 - 16
	// Balance 		--> 16
	// Magic Hand	--> > 16

	// End random offset
	static readonly int RECORD_MAX = 6; // Acojones
	/// <summary>
	/// Each count must match how many numbered keys of that family exist in the localization table,
	/// since the index is drawn from zero up to one below it.
	/// </summary>
	static readonly int RECORD_HIGH_MAX = 6; // Maquina
	static readonly int RECORD_SUPER_MAX = 4; // Jefe -> 4
	static readonly int RESULT_MAX = 4; // Acojones
	static readonly int RESULTHIGH_MAX = 4; // Maquina
	static readonly int RESULTSUPER_MAX = 4; // Jefe
	// Main
	static readonly int MAIN_MAX = 4;
	static readonly int MAIN_HIGH_MAX = 4;

	// End static key words
	static readonly string STR_RECORD = "record";
	static readonly string STR_RECORDHIGH = "recordHigh";
	static readonly string STR_RECORDSUPER = "recordSuperHigh";
	static readonly string STR_RESULT = "result";
	static readonly string STR_RESULTHIGH = "resultHigh";
	static readonly string STR_RESULTSUPER = "resultSuperHigh";
	// Main
	static readonly string STR_MAIN = "main";
	static readonly string STR_MAINHIGH = "mainHigh";

	// Get localized random text keys
	private string RandRecord
	{
		// The int overload of Random.Range excludes its upper bound, so RECORD_MAX of 6 yields
		// keys "record0" through "record5".
		get { return STR_RECORD + Random.Range(0,RECORD_MAX); }
	}
	
	private string RandRecordHigh
	{
		get { return STR_RECORDHIGH + Random.Range(0,RECORD_HIGH_MAX); }
	}

	private string RandRecordSuper
	{
		get { return STR_RECORDSUPER + Random.Range(0,RECORD_SUPER_MAX); }
	}
	
	private string RandResult
	{
		get { return STR_RESULT + Random.Range(0,RESULT_MAX); }
	}
	
	private string RandResultHigh
	{
		get { return STR_RESULTHIGH + Random.Range(0,RESULTHIGH_MAX); }
	}

	private string RandResultSuper
	{
		get { return STR_RESULTSUPER + Random.Range(0,RESULTSUPER_MAX); }
	}
	
	private string RandMain
	{
		get { return STR_MAIN + Random.Range(0,MAIN_MAX); }
	}

	private string RandMainHigh
	{
		get { return STR_MAINHIGH + Random.Range(0,MAIN_HIGH_MAX); }
	}

	private void Awake()
	{
		// Awake runs before OnEnable, so both references are ready by the time the text is chosen.
		if(mTarget == null) 
		{
			mTarget = GetComponent<Text>();
		}

		if(gameManager == null) 
		{
			gameManager = GameObject.FindObjectOfType<GameManager>();
		}
	}
	
	// Use this for initialization
	void OnEnable ()
	{
		// OnEnable runs on every activation, so the line is re-rolled each time the object is
		// shown, using the score at that moment.
		var playersScore = gameManager.GetScore();
		
		switch (charTalkType) {
			// CharTalk.main
		case CharTalkType.main:
			
			// A score of 8 or less uses a "main" key and anything above uses a "mainHigh" key.
			mTarget.text = Singleton<LanguageManager>.Instance.GetParsedText(playersScore <= 8 ? RandMain : RandMainHigh);
			
			break;
			// CharTalk.end
		case CharTalkType.end:
			
			if (GameOver.IsNewRecord) {
				// The bounds are inclusive, so a new record at a score of 12 takes the second
				// branch and draws a key such as "recordHigh3", while 17 or more goes to the
				// "recordSuperHigh" family.
				if (playersScore <= 8)
					mTarget.text = Singleton<LanguageManager>.Instance.GetParsedText (RandRecord);
				else if (playersScore <= 16)
					mTarget.text = Singleton<LanguageManager>.Instance.GetParsedText (RandRecordHigh);
				else
					mTarget.text = Singleton<LanguageManager>.Instance.GetParsedText (RandRecordSuper);
			} else {
				if (playersScore <= 8)
					mTarget.text = Singleton<LanguageManager>.Instance.GetParsedText (RandResult);
				else if (playersScore <= 16)
					mTarget.text = Singleton<LanguageManager>.Instance.GetParsedText (RandResultHigh);
				else
					mTarget.text = Singleton<LanguageManager>.Instance.GetParsedText (RandResultSuper);
			}

			break;
			// Default
		default:
			
			mTarget.text = Singleton<LanguageManager>.Instance.GetParsedText (RandMain);
			
			break;
		}
	}
}
