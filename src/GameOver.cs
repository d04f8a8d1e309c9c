/*
 * Fills and shows the end-of-round panel, reading the score from the GameManager on the same
 * object and the time from the Crono. The record badge and effects appear only for a new record,
 * and Reset hides everything again and ends those effects.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOver : MonoBehaviour
{

    private GameManager gameManager;

    public GameObject standarGO;
    public GameObject recordGO;
    public GameObject charText;
    public Crono crono;

    [Header("Standar")]
    public Text scoreText;
    public Text timeText;
    public static bool IsNewRecord;

    private FXManager fxManager;

    void Awake()
    {
        gameManager = GetComponent<GameManager>();
        standarGO.SetActive(false);
        recordGO.SetActive(false);
        charText.SetActive(false);

        fxManager = GameObject.Find("FXManager").GetComponent<FXManager>();
    }

    public void ShowGameOver(bool newRecord)
    {

        GameOver.IsNewRecord = newRecord;
        charText.SetActive(true);
        standarGO.SetActive(true);
        scoreText.text = gameManager.score.ToString("00");
        // Formats as seconds, colon, milis and a quote mark, e.g. 7 and 5 give 07:05".
        timeText.text = crono.seconds.ToString("00") + ":" + crono.milis.ToString("00") + "\"";

        
        if (newRecord)
        {
            recordGO.SetActive(true);
            fxManager.NewRecordEffects();
        }
    }

    public void Reset() {
        standarGO.SetActive(false);
        recordGO.SetActive(false);
        charText.SetActive(false);
        this.fxManager.NewRecordEffectsEnd();
    }
}
