using System;
using System.Collections.Generic;
using UnityEngine;


public class LanguageManager: Singleton<LanguageManager> {
    
    static readonly string STR_SCORE = "[SCORE]";
    static readonly string STR_BEST = "[RECORD]";
    static readonly string STR_VAR1 = "[1]";
    static readonly string STR_VAR2 = "[2]";
    
    public static Dictionary<string, Dictionary<string,string>> dictionary = new Dictionary<string, Dictionary<string, string>>();

    private GameManager gameManager = null;

    private string selectedLang = "es";
    private Dictionary<int,string> langRef = new Dictionary<int, string>();

    private void Awake(){
        CreateDictionary();

        if(gameManager==null){
            gameManager = GameObject.FindObjectOfType<GameManager>();    
        }
    }

    void Start()
    {
        
    }
    	
    void CreateDictionary(){
        TextAsset myData = Resources.Load("texts/loc") as TextAsset;
        var gridLoc = TSVReader.SplitTsvGrid (myData.text);

        int nColumn = gridLoc.GetUpperBound(1);
        int nRow = gridLoc.GetUpperBound(0);

        for (int r = 1; r < nRow; r++)
        {
            dictionary[gridLoc[r, 0]] = new Dictionary<string, string>();
            langRef[r] = gridLoc[r, 0];
        }

        string key = string.Empty;
        for (int c = 1; c < nColumn; c++)
        {
            for (int r = 0; r < nRow; r++)
            {
                if (r == 0)
                {
                    key = gridLoc[r, c];            
                }else{
                    dictionary[langRef[r]][key] = gridLoc[r, c];
                }                            
            }
            
        }
        
        SetSystemLang();
    }

    public void SetLang(string lang)
    {
        selectedLang = lang;
    }

    public string GetText(string key)
    {
        try
        {
            return dictionary[selectedLang][key];
        }catch(KeyNotFoundException)
        {
        }
        return string.Empty;
    }

    public string GetParsedText(string key)
    {
        int score, best;
        best = gameManager.GetRecord();
        score = gameManager.GetScore();
        return GetText(key).Replace(STR_SCORE, score.ToString())
            .Replace(STR_BEST, best.ToString());
    }

    public string GetParsedtext(string key, string var1, string var2)
    {
	return GetText(key).Replace(STR_VAR1, var1)
			.Replace(STR_VAR2, var2);
    }

    private void SetSystemLang()
    {
        string deviceLang =  GetDeviceLang();
        
        if (!dictionary.ContainsKey(deviceLang))
        {
            // especial code ej: es_ES,en_EN...
            var langCode = deviceLang.Split("_"[0]);
            deviceLang = langCode[0];
        }
        
        if (!dictionary.ContainsKey(deviceLang))
        {
            // default
            deviceLang = "en";
        }
        
        SetLang(deviceLang);
    }
    	
    string GetDeviceLang()
    {
        var deviceLanguage = "en"; // default value
#if UNITY_EDITOR && UNITY_5
#elif UNITY_ANDROID
        var androidJavaClass = new AndroidJavaClass ("java/util/Locale");
        AndroidJavaObject androidJavaObject = androidJavaClass.CallStatic <AndroidJavaObject>("getDefault"); 
        deviceLanguage = androidJavaObject.Call <string>("toString");
#endif
        return deviceLanguage;
    }

}
