/*
 * Holds the current difficulty level and its timing window, and shows it on a radial gauge with
 * level labels and a bar of level markers. The index current selects one entry from RANGE_MIN and
 * RANGE_MAX. Next advances it with a tweened level-up animation and records the highest level
 * reached in PlayerPrefs, and Reset returns to the first level. The Crono and Tutorial objects it
 * depends on are found lazily in the scene, and OnCronoSet messages hide or show the range numbers
 * while the clock runs.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Level : MonoBehaviour {

    private const string NAME_MAX_LEVEL_REACHED = "MAX_LEVEL_REACHED";

    /// <summary>
    /// Raised only when Next reaches a level above the stored maximum, and it passes the 1-based
    /// level number.
    /// </summary>
    public event Action<int> onLevelFirstTime;

    public Text textMinMax;
    public Text textLevelID;
    public Text textTimeMin;
    public Text textTimeMax;
    public Text textBetween;
    public GameObject objectRadial;
    public GameObject radialEndLeft;
    public GameObject radialEndRight;

    public RectTransform gridLevelBar;
    public Image[] levelBar;

    private Image imageRadial;
    private Image imageRadialEndLeft;
    private Image imageRadialEndRight;

    private int current;
    private Vector3 anglesRadial;

    private Crono m_crono;
    private Tutorial m_tutorial;
    
    /// <summary>
    /// These are parallel tables indexed by current, with seven entries each, so the valid indexes
    /// are 0 to 6.
    /// </summary>
    private int[] RANGE_MIN = new int[] { 60, 70, 75, 80, 85, 90, 95 };
    private int[] RANGE_MAX = new int[] { 40, 30, 25, 20, 15, 10, 5 };

    /// <summary>
    /// This is the highest index Next can reach; with seven table entries, 6 is the last valid
    /// index.
    /// </summary>
    private const int DIFFICULTY_SIZE = 6;

    /// <summary>
    /// Found on first use with FindObjectOfType and then cached. It is looked up again if the
    /// cached object was destroyed, because a destroyed Unity object tests as false.
    /// </summary>
    private Crono crono
    {
        get
        {
            if(!m_crono)
            {
                m_crono = FindObjectOfType<Crono>();
            }

            return m_crono;
        }
    }

    private Tutorial tutorial
    {
        get
        {
            if(!m_tutorial)
            {
                m_tutorial = FindObjectOfType<Tutorial>();
            }

            return m_tutorial;
        }
    }

    void Awake()
    {
        imageRadial = objectRadial.GetComponent<Image>();
        imageRadialEndLeft = radialEndLeft.GetComponentInChildren<Image>();
        imageRadialEndRight = radialEndRight.GetComponentInChildren<Image>();
        anglesRadial = objectRadial.transform.eulerAngles;

        Messenger<bool>.AddListener("OnCronoSet", OnCronoSet);

        textTimeMin.color = Colors.CRONO_BLUE;
        textTimeMax.color = Colors.CRONO_BLUE;

        textBetween.text = Singleton<LanguageManager>.Instance.GetText("play2");
    }

    void OnDestroy()
    {
        Messenger<bool>.RemoveListener("OnCronoSet", OnCronoSet);
    }

    void Start () 
    {
        current = 0;
        UIUpdate();
	}

    void UIUpdate()
    {
        int min = RANGE_MIN[current];
        int max = RANGE_MAX[current];

        SetLevelValues(min, max);
        SetRadialValues(min, max);
    }

    void SetLevelValues(int rmin, int rmax)
    {
        // Level names come from the keys levelName1, levelName2 and so on, built from the 1-based
        // level number.
        textLevelID.text = Singleton<LanguageManager>.Instance.GetParsedtext("levelName" + (current + 1).ToString(), string.Empty, string.Empty);
        textMinMax.text = Singleton<LanguageManager>.Instance.GetParsedtext("play3", rmin.ToString("00"), rmax.ToString("00"));

        for (int i = 0; i < levelBar.Length; i++)
        {
            // Markers up to and including the current level are opaque, and the rest are faded to
            // 25%. The colour is written only when the alpha actually changes.
            float alpha = i <= current ? 1.0f : 0.25f;

            if(!Mathf.Approximately(alpha, levelBar[i].color.a))
            {
                Color to = levelBar[i].color;
                to.a = alpha;
                levelBar[i].color = to;
            }
        }
    }

    void SetRadialValues(float rmin, float rmax)
    {
        textTimeMin.text = rmin.ToString("00");
        textTimeMax.text = rmax.ToString("00");

        ResetTimeTextPositions(rmin, rmax);

        // This is the fill fraction of the radial. Level 1 gives (100 - 60 + 40) / 100 = 0.8, and
        // the last level gives (100 - 95 + 5) / 100 = 0.1. The gauge is rotated by 180 degrees
        // times that fraction, so 0.8 gives 144 degrees.
        float amount = (100 - rmin + rmax) / 100f;
        imageRadial.fillAmount = amount;

        anglesRadial.z = 180f * amount;
        objectRadial.transform.eulerAngles = anglesRadial;

        radialEndLeft.transform.eulerAngles = anglesRadial;
        // The right end cap gets the negated angles so that the two ends mirror each other.
        radialEndRight.transform.eulerAngles = -anglesRadial;
    }

    public void Next()
    {
        // At index 6 the call does nothing: no animation plays and no event is raised.
        if (current < DIFFICULTY_SIZE)
        {
            ++current;
            PlayLevelUpAnim();

            // The 0-based index is compared with the stored 0-based maximum, so the event fires
            // only the first time a level is ever reached, even across sessions. Handlers receive
            // current + 1.
            if (current > PlayerPrefs.GetInt(NAME_MAX_LEVEL_REACHED, 0))
            {
                PlayerPrefs.SetInt(NAME_MAX_LEVEL_REACHED, current);
                onLevelFirstTime(current + 1);
            }
        }
    }

    public void Reset()
    {
        current = 0;
        UIUpdate();
    }

    public bool IsGoal(int milis)
    {
        // A value counts when it is at or above the minimum, or at or below the maximum. At level
        // 3, with a minimum of 75 and a maximum of 25, both 80 and 20 count but 50 does not.
        return milis >= RANGE_MIN[current] || milis <= RANGE_MAX[current];
    }

    public bool IsPerfect(int milis)
    {
        // Only an exact 0 counts as perfect.
        return milis == 0;   
    }

    public int getCurrentLevel()
    {
        return current + 1;
    }

    public int GetCurrentMinMilis()
    {
        return RANGE_MIN[current];
    }

    public int GetCurrentMaxMilis()
    {
        return RANGE_MAX[current];
    }

    public void SetRadialColor(Color color)
    {
        imageRadial.color = color;
        imageRadialEndLeft.color = color;
        imageRadialEndRight.color = color;
    }

    /// <summary>
    /// The range numbers are hidden while the clock runs, but only once the goal tutorial is done;
    /// otherwise they stay visible in CRONO_BLUE.
    /// </summary>
    void OnCronoSet(bool isStarted)
    {
        if(isStarted && tutorial.IsGoalTutorialCompleted())
        {
            Color hiddenColor = Color.white;
            hiddenColor.a = 0f;
            textTimeMin.color = hiddenColor;
            textTimeMax.color = hiddenColor;
        }
        else
        {
            textTimeMin.color = Colors.CRONO_BLUE;
            textTimeMax.color = Colors.CRONO_BLUE;
        }
    }

    public void ResetTimeTextPositions(float min, float max)
    {
        textTimeMin.transform.position = crono.GetPosOfNumberRotation(min);
        textTimeMax.transform.position = crono.GetPosOfNumberRotation(max);
    }
    

    /// <summary>
    /// Holds temporary red copies of the radial and its two end caps for the level-up flash. Clean
    /// destroys whichever copies exist and sets every field to null, so calling it a second time
    /// does nothing more.
    /// </summary>
    struct LevelUpAnimObjects
    {
        public Image radialImgD;
        public Image radialImgL;
        public Image radialImgR;

        public GameObject radialObjD;
        public GameObject radialObjL;
        public GameObject radialObjR;

        public void CreateRadiusObj(GameObject originalRadiusC, GameObject originalRadiusL, GameObject originalRadiusR)
        {
            // Each copy's image is moved first among its siblings, so in the UI it draws behind
            // them.
            radialImgD = (radialObjD = Level.Duplicate(originalRadiusC)).GetComponentInChildren<Image>(); radialImgD.transform.SetAsFirstSibling();
            radialImgL = (radialObjL = Level.Duplicate(originalRadiusL)).GetComponentInChildren<Image>(); radialImgL.transform.SetAsFirstSibling();
            radialImgR = (radialObjR = Level.Duplicate(originalRadiusR)).GetComponentInChildren<Image>(); radialImgR.transform.SetAsFirstSibling();

            radialImgD.color = Color.red;
            radialImgL.color = Color.red;
            radialImgR.color = Color.red;
        }

        public void Clean()
        {
            if(radialObjD)
            {
                Destroy(radialObjD);
            }

            if (radialObjL)
            {
                Destroy(radialObjL);
            }

            if (radialObjR)
            {
                Destroy(radialObjR);
            }

            radialImgD = radialImgL = radialImgR = null;
            radialObjD = radialObjL = radialObjR = null;
        }
    }

    LevelUpAnimObjects levelUpAnimObjects;

	/// <summary>
	/// Next calls this after incrementing current, so current - 1 is the previous level and this
	/// must not run while current is 0. From 0 to 0.5 s the radial tweens from the old range to the
	/// new one while the labels slide out. At 0.5 s the labels switch to the new level and slide
	/// back. From 0.5 to 1.0 s the red copies flash, and at 1.5 s they are removed.
	/// </summary>
	public void PlayLevelUpAnim()
    {
        // Cancels tweens left running on this object by an earlier call and removes that call's
        // copies, so rapid level-ups do not stack.
        LeanTween.cancel(gameObject);
        levelUpAnimObjects.Clean();

        levelUpAnimObjects.CreateRadiusObj(objectRadial, radialEndLeft, radialEndRight);

        LeanTween.value(gameObject, new Vector2(RANGE_MIN[current - 1], RANGE_MAX[current - 1]), new Vector2(RANGE_MIN[current], RANGE_MAX[current]), 0.5f)
        .setOnUpdate((Vector2 val)=> 
        {
            SetRadialValues(val.x, val.y);
        });

        // val runs from 0.5 to 2 and its fractional part sets the alpha. The alpha rises from 0.5
        // toward 1, drops to 0 at val 1, rises again and ends at 0 at val 2, which gives two
        // pulses.
        LeanTween.value(gameObject, 0.5f, 2f, 0.5f)
        .setDelay(0.5f)
        .setOnUpdate((float val)=>
        {
            float valDec = val - (int)val;
            Color c = Color.red;
            c.a = Mathf.LerpUnclamped(0f, 1f, valDec);
            levelUpAnimObjects.radialImgD.color = c;
            levelUpAnimObjects.radialImgL.color = c;
            levelUpAnimObjects.radialImgR.color = c;
        });

        LeanTween.delayedCall(gameObject, 1.5f, ()=>
        {
            levelUpAnimObjects.Clean();
        });

        // Slides the labels and the level bar out to anchor x = -0.5 during the first half second;
        // the delayed tween below brings them back.
        LeanTween.value(gameObject, 0f, -0.5f, 0.5f).setOnUpdate((float val)=> 
        {
            Vector2 to = new Vector2(val, 1f);

            textLevelID.rectTransform.anchorMin = to;
            textLevelID.rectTransform.anchorMax = to;
            
            textBetween.rectTransform.anchorMin = to;
            textBetween.rectTransform.anchorMax = to;

            textMinMax.rectTransform.anchorMin = to;
            textMinMax.rectTransform.anchorMax = to;

            gridLevelBar.anchorMin = to;
            gridLevelBar.anchorMax = to;
        });

        LeanTween.value(gameObject, -0.5f, 0f, 0.5f)
        .setDelay(0.5f)
        .setOnUpdate((float val)=>
        {
            Vector2 to = new Vector2(val, 1f);

            textLevelID.rectTransform.anchorMin = to;
            textLevelID.rectTransform.anchorMax = to;

            textBetween.rectTransform.anchorMin = to;
            textBetween.rectTransform.anchorMax = to;

            textMinMax.rectTransform.anchorMin = to;
            textMinMax.rectTransform.anchorMax = to;

            gridLevelBar.anchorMin = to;
            gridLevelBar.anchorMax = to;
        });

        LeanTween.delayedCall(gameObject, 0.5f, ()=> 
        {
            // Switches the labels to the new level while they are off screen, between the
            // slide-out and the slide-back.
            SetLevelValues(RANGE_MIN[current], RANGE_MAX[current]);
        });
    }

    /// <summary>
    /// Clones the object under the same parent, with the same local position, rotation, scale and
    /// layer as the original.
    /// </summary>
    public static GameObject Duplicate(GameObject prefab)
    {
        GameObject newObj = Instantiate(prefab);

        if (newObj != null)
        {
            var t = newObj.transform;
            t.SetParent(prefab.transform.parent);
            t.localPosition = prefab.transform.localPosition;
            t.localRotation = prefab.transform.localRotation;
            t.localScale = prefab.transform.localScale;
            newObj.layer = prefab.layer;
        }

        return newObj;
    }
}
