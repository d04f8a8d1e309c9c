/*
 * Runs a stopwatch that wraps to zero at 90 seconds and shows whole seconds and hundredths while
 * running. Stop freezes it and turns a needle and a rotating number to the hundredths value, while
 * Resume and Reset hide them again. Each of the three broadcasts OnCronoSet, which this component
 * also listens to, switching the hundredths texts between the chosen needle colour and white.
 */
using UnityEngine;
using UnityEngine.UI;

public class Crono : MonoBehaviour {

    #region Fields

    public Text textSeconds;
    public Text textMilis;
    public Text textQuotes;
    public Text textTimeResult;

    public Transform rotatingNumberRef;
    public GameObject needleRoot;

    public float timer;

    public int seconds;
    public int milis;

    Color selectedUIColor;
    RawImage needleImage;

    Vector3 angles;

    private bool isStopped;

    #endregion

    #region Unity methods

    void Awake()
    {
        needleImage = needleRoot.GetComponentInChildren<RawImage>();
        Messenger<bool>.AddListener("OnCronoSet", OnCronoSet);
    }

    void OnDestroy()
    {
        Messenger<bool>.RemoveListener("OnCronoSet", OnCronoSet);
    }

    // Use this for initialization
    void Start () 
    {
        angles = needleRoot.transform.eulerAngles;
        isStopped = true;

		timer = 0;

        textTimeResult.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () 
    {
        if(isStopped == false)
        {
            timer += Time.deltaTime;

            if (timer >= 90.0f)
                timer = 0.0f;
            
            UIUpdate();
        }

	}

    void UIUpdate()
    {
        seconds = (int)Mathf.Floor(timer);

        // The fractional part is scaled to hundredths and truncated, so timer 12.347 gives seconds
        // 12 and milis 34.
        milis = (int)((timer - Mathf.Floor(timer)) * 100);

        textSeconds.text = seconds.ToString("00");

        textMilis.text = milis.ToString("00");
    }

    #endregion

    #region Utils methods

    public void Resume()
    {
        needleRoot.SetActive(false);
        isStopped = false;

        textTimeResult.gameObject.SetActive(false);
        Messenger<bool>.Broadcast("OnCronoSet", false);
    }

    public void Stop()
    {
        needleRoot.SetActive(true);
        
        // Uses milis from the last UIUpdate, so the needle matches the hundredths on screen when
        // stopped.
        SetNeedleRotation(milis);

        isStopped = true;


        textTimeResult.gameObject.SetActive(true);
        textTimeResult.transform.position = GetPosOfNumberRotation(milis);

        textTimeResult.text = milis.ToString("00");

        Messenger<bool>.Broadcast("OnCronoSet", true);
    }

    public void Reset()
    {
        needleRoot.SetActive(false);
        timer = 0.0f;
        UIUpdate();

        textTimeResult.gameObject.SetActive(false);
        Messenger<bool>.Broadcast("OnCronoSet", false);
    }
    	
    public void SetNeedleColor(Color color)
    {
        needleImage.color = color;
        selectedUIColor = color;
    }

    void SetNeedleRotation(int milis)
    {
        // Maps hundredths 0-99 onto one clockwise turn at 3.6 degrees each; 25 gives z = -90.
        angles.z = -milis * (360.0f / 100);
        needleRoot.transform.eulerAngles = angles;
    }

    /// <summary>
    /// Rotates the parent of rotatingNumberRef by the same angle as the needle and returns the
    /// child's resulting world position, so the result label can be placed at that point on the
    /// dial.
    /// </summary>
    public Vector3 GetPosOfNumberRotation(float milis)
    {
        Vector3 numberAngles = rotatingNumberRef.parent.eulerAngles;
        numberAngles.z = -milis * (360.0f / 100);
        rotatingNumberRef.parent.eulerAngles = numberAngles;

        return rotatingNumberRef.position;
    }

    void OnCronoSet(bool isStarted)
    {
        if (isStarted == true)
        {
            textMilis.color = selectedUIColor;
            textTimeResult.color = selectedUIColor;
        }
        else
        {
            textMilis.color = Color.white;
            textTimeResult.color = Color.white;

        }
    }

    #endregion
}
