/*
 * Drives the tutorial overlay by tracking four completion flags in PlayerPrefs, styling a two-part
 * radial gauge and status texts, and moving game panels in and out of the tutorial container.
 * Start loads the flags, caches the radial Images and angles, sets the opening texts and records
 * each panel's original parent and sibling index. The style and switch methods rely on those
 * cached values and must run after Start. Each completion flag can only be set, which writes 1 to
 * its PlayerPrefs key.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tutorial : MonoBehaviour
{	
	/// <summary>
	/// These names are the PlayerPrefs keys, so renaming one resets that tutorial's stored progress
	/// for existing players.
	/// </summary>
	public const string NAME_PERFECT_TUTORIAL = "PERFECT_TUTORIAL";
	public const string NAME_LEVEL_TUTORIAL = "LEVEL_TUTORIAL";
	public const string NAME_SHARE_TUTORIAL = "SHARE_TUTORIAL";
	public const string NAME_GOAL_TUTORIAL = "GOAL_TUTORIAL";

	[Header("Screen Containers")]
	public GameObject containerTutorialInfo;
	[Header("Panels")]
	public GameObject panelCrono;
	public GameObject panelLevelCirclet;
	[Header("Game Objects")]
	public GameObject radialObjectGood;
	public GameObject radialObjectEvil;
	public GameObject imageFingerTap;
	public GameObject cronoClock;
	public Text textStatusGood;
	public Text textStatusEvil;
	public Text badGuyText;
	public Text shareScore;
	public Text shareTime;

	// Internal flags
	private int tutorial_perfect; // PlayerPrefs
	/// <summary>
	/// Each flag holds 0 until its setter writes 1, and only the value 1 counts as completed.
	/// </summary>
	private int tutorial_goal; // PlayerPrefs
	private int tutorial_level; // PlayerPrefs
	private int tutorial_share; // PlayerPrefs

	// Manage original panel location
	private int siblingIndexPanelCrono;
	/// <summary>
	/// Captured in Start so the Switch methods can put the panels back exactly where they were in
	/// the hierarchy.
	/// </summary>
	private int siblingIndexPanelCirclet;
	private Transform parentPanelCrono;
	private Transform parentPanelCirclet;

	// Anti-crash pre-instanced containers
	private Vector3 radialAnglesGood;
	/// <summary>
	/// The angle vectors are copied once and then edited and reassigned, because a transform's
	/// eulerAngles returns a copy.
	/// </summary>
	private Vector3 radialAnglesEvil;
	private Image radialImageGood;
	private Image radialImageEvil;

	void Start()
	{
		// Get tutorial pending status
		#region Tutorial Progress (Agents)
			tutorial_perfect = PlayerPrefs.GetInt (NAME_PERFECT_TUTORIAL, 0);
			tutorial_level = PlayerPrefs.GetInt (NAME_LEVEL_TUTORIAL, 0);
			tutorial_share = PlayerPrefs.GetInt (NAME_SHARE_TUTORIAL, 0);
			tutorial_goal = PlayerPrefs.GetInt (NAME_GOAL_TUTORIAL, 0);
		#endregion

		#region Initialize some robust references/containers
		radialImageGood = radialObjectGood.GetComponent<Image> ();
		radialImageEvil = radialObjectEvil.GetComponent<Image> ();
		radialAnglesGood = radialObjectGood.transform.eulerAngles;
		radialAnglesEvil = radialObjectEvil.transform.eulerAngles;
		#endregion
		// Initialize some localized texts
		textStatusGood.text = Singleton<LanguageManager>.Instance.GetParsedText("tutoCrono1");
		textStatusEvil.text = Singleton<LanguageManager>.Instance.GetParsedText("tutoCrono2");

		// Initialize panel related vars
		siblingIndexPanelCirclet = panelLevelCirclet.transform.GetSiblingIndex();
		siblingIndexPanelCrono = panelCrono.transform.GetSiblingIndex();
		parentPanelCirclet = panelLevelCirclet.transform.parent;
		parentPanelCrono = panelCrono.transform.parent;
	}

	private void RadialUpdate(int rmin, int rmax)
	{
		// The window wraps through 100, so for rmin 90 and rmax 10 the factor is (100 − 90 + 10) /
		// 100 = 0.2, which fills the good image to 0.2 and the evil image to 0.8.
		float factor = (100-rmin+rmax)/100f;
		radialImageGood.fillAmount = factor;
		radialImageEvil.fillAmount = 1 - factor;
		// In the same example the good image turns to 36° and the evil image to 360 − 36 = 324°.
		radialAnglesGood.z = 360 * factor * 0.5f;
		radialAnglesEvil.z = 360 - radialAnglesGood.z;
		radialObjectGood.transform.eulerAngles = radialAnglesGood;
		radialObjectEvil.transform.eulerAngles = radialAnglesEvil;
	}

	private void BadGuyText(string text)
	{
		badGuyText.text = text;
	}

	// INTRO TEXT INFO
	public void TutorialInfoStyleIntro(int rmin, int rmax)
	{
		// Set radial source
		RadialUpdate (rmin, rmax);
		// Turn on info related texts
		textStatusGood.gameObject.SetActive(true);
		textStatusEvil.gameObject.SetActive(true);
		// Initialize bad_guy text
		BadGuyText (Singleton<LanguageManager>.Instance.GetParsedtext("tutoBadGuy1",rmin.ToString(), rmax.ToString()));
	}

	// GOAL TEXT INFO
	public void TutorialInfoStyleGoal(int rmin, int rmax)
	{
		// Set radial source
		RadialUpdate (rmin, rmax);
		// Turn on info related texts
		textStatusGood.gameObject.SetActive(true);
		// The goal style shows only the good status text and the miss style shows only the evil
		// one, while the intro style shows both.
		textStatusEvil.gameObject.SetActive(false);
		// Initialize bad_guy text
		BadGuyText (Singleton<LanguageManager>.Instance.GetParsedtext("tutoBadGuy2", rmin.ToString(), rmax.ToString()));
	}

	// MISS TEXT INFO
	public void TutorialInfoStyleMiss(int rmin, int rmax)
	{
		// Set radial source
		RadialUpdate (rmin, rmax);
		// Turn on info related texts
		textStatusGood.gameObject.SetActive(false);
		textStatusEvil.gameObject.SetActive(true);
		// Initialize bad_guy text
		BadGuyText (Singleton<LanguageManager>.Instance.GetParsedtext("tutoBadGuy3", rmin.ToString(), rmax.ToString()));
	}

	// PERFECT TEXT INFO
	public void TutorialInfoStylePerfect()
	{
		// Turn all radial rellated images off
		radialObjectGood.SetActive(false);
		radialObjectEvil.SetActive(false);
		// Turn on info related texts
		textStatusGood.gameObject.SetActive(true);
		textStatusEvil.gameObject.SetActive(false);
		// Style update
		textStatusGood.color = Colors.CRONO_YELLOW;
		textStatusGood.text = Singleton<LanguageManager>.Instance.GetParsedText("tutoCrono3");
		// Initialize bad_guy text
		BadGuyText (Singleton<LanguageManager>.Instance.GetParsedText("tutoBadGuy4"));
	}

	// SHARE TEXT INFO
	public void TutorialInfoShare(int score, int seconds, int milis)
	{
		// The "00" format pads to at least two digits, so a score of 7 shows as "07", and 5
		// seconds with 3 milliseconds shows as 05:03".
		shareScore.text = score.ToString("00");
		shareTime.text = seconds.ToString("00") + ":" + milis.ToString("00") + "\"";
	}

	// TUTORIAL PENDING VFs
	public bool IsPerfectTutorialCompleted()
	{
		return tutorial_perfect == 1;
	}

	public bool IsLevelTutorialCompleted()
	{
		return tutorial_level == 1;
	}

	public bool IsGoalTutorialCompleted()
	{
		return tutorial_goal == 1;
	}

	public bool IsShareTutorialCompleted()
	{
		return tutorial_share == 1;
	}

	public void SetPerfectTutorialCompleted() {
		tutorial_perfect = 1;
		// Storing the flag makes the completed state survive restarts, because Start reads these
		// keys back with a default of 0.
		PlayerPrefs.SetInt(NAME_PERFECT_TUTORIAL, tutorial_perfect);
	}

	public void SetLevelTutorialCompleted()
	{
		tutorial_level = 1;
		PlayerPrefs.SetInt(NAME_LEVEL_TUTORIAL, tutorial_level);
	}

	public void SetGoalTutorialCompleted()
	{
		tutorial_goal = 1;
		PlayerPrefs.SetInt(NAME_GOAL_TUTORIAL, tutorial_goal);
	}

	public void SetShareTutorialCompleted()
	{
		tutorial_share = 1;
		PlayerPrefs.SetInt(NAME_SHARE_TUTORIAL, tutorial_share);
	}

	// TUTORIAL VFX
	public void FingerTapActivate(bool activate)
	{
		imageFingerTap.SetActive(activate);
	}

	public void CronoClockActivate(bool activate)
	{
		cronoClock.SetActive(activate);
	}

	public void CronoPanelSwitchParent(bool switchToTutorial)
	{
		if (switchToTutorial) {
			// SetParent keeps the panel's world position by default, so it stays in place visually
			// while moving under the tutorial container.
			panelCrono.transform.SetParent(containerTutorialInfo.transform);
		} else {
			panelCrono.transform.SetParent(parentPanelCrono);
			// Reparenting puts the panel last among its siblings, so the saved index is restored
			// to bring back its original draw order.
			panelCrono.transform.SetSiblingIndex(siblingIndexPanelCrono);
		}
	}

	public void LevelPanelSwitchParent(bool switchToTutorial)
	{
		if (switchToTutorial) {
			panelLevelCirclet.transform.SetParent (containerTutorialInfo.transform);
		} else {
			panelLevelCirclet.transform.SetParent (parentPanelCirclet);
			panelLevelCirclet.transform.SetSiblingIndex (siblingIndexPanelCirclet);
		}
	}
}
