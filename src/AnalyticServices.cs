/*
 * Sends gameplay and tutorial events to Unity Analytics through Analytics.CustomEvent, and copies
 * a few of them to AppsFlyer through trackRichEvent. Each public method builds its own payload
 * dictionary on every call and keeps no state, so callers can use them in any order. The static ID
 * strings are the event names both services receive, so changing one changes the event name that
 * is reported.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class AnalyticServices
{
    /// <summary>
    /// These event names are public static fields rather than constants, so any code can reassign
    /// them at runtime.
    /// </summary>
    public static string ID_SHOOTING_TUTORIAL = "Shooting tutorial completion";
    public static string ID_ONE_HUNDRED_GOALS = "One hundred goals";
    public static string ID_PERFECT_TUTORIAL = "Perfect finished";
    public static string ID_LEVEL_UP_TUTORIAL = "Level up tutorial completion";
    public static string ID_SHARE_TUTORIAL = "Share tutorial completion";
    public static string ID_REACHED_LEVEL = "Reached level";
    public static string ID_HIGHEST_SCORE = "Highest record";
    public static string ID_VIDEO_NOT_FOUND = "Video not found";
    public static string ID_VIDEO_STARTED = "Video started";
    public static string ID_SCORE_SHARED = "Score shared";
    public static string ID_SHOOTOUT_FINISHED = "Shootout finished";

    public void ShootTutorialEvent()
    {
        UnityEngine.Analytics.Analytics.CustomEvent(ID_SHOOTING_TUTORIAL, null);
    }

    public void PerfectTutorialEvent()
    {
        UnityEngine.Analytics.Analytics.CustomEvent(ID_PERFECT_TUTORIAL, null);
    }

    public void LevelUpTutorialEvent()
    {
        UnityEngine.Analytics.Analytics.CustomEvent(ID_LEVEL_UP_TUTORIAL, null);
    }

    public void ShareTutorialEvent()
    {
        UnityEngine.Analytics.Analytics.CustomEvent(ID_SHARE_TUTORIAL, null);
    }

    public void LevelReachedEvent(int level)
    {
        Dictionary<string, object> analyticsData = new Dictionary<string, object>();
        analyticsData.Add("Level", level);
        UnityEngine.Analytics.Analytics.CustomEvent(ID_REACHED_LEVEL, analyticsData);

        // Only level 4 is also sent to AppsFlyer; every other level goes to Unity Analytics alone.
        // AppsFlyer takes string values, so the level is converted with ToString.
        if(level == 4)
        {
            Dictionary<string, string> valueList = new  Dictionary<string, string>();
            valueList.Add("Level ", level.ToString());
            AppsFlyer.trackRichEvent(ID_REACHED_LEVEL, valueList);
        }
    }

    public void HighestRecordEvent(int score)
    {
        Dictionary<string, object> analyticsData = new Dictionary<string, object>();
        analyticsData.Add("Score", score);
        UnityEngine.Analytics.Analytics.CustomEvent(ID_HIGHEST_SCORE, analyticsData);
    }

    /// <summary>
    /// Reports one finished shootout with the raw counts and some derived values. The score is
    /// passed in two parts, the points earned before a video and the points earned after it, and
    /// the totals and record flags are computed here.
    /// </summary>
    public void ShootoutEvent( float time, 
                                int normalGoals, 
                                int perfectGoals, 
                                bool watchedVideo, 
                                int level,
                                int scoreBeforeVideo,
                                int scoreAfterVideo,
                                int lastScoreRecord
                                )
    {
        int goals = normalGoals + perfectGoals;
        int totalScore = scoreBeforeVideo + scoreAfterVideo;
        // Compares only the pre-video score against the old record; for example, 120 before the
        // video against a record of 100 gives true.
        bool newRecord = scoreBeforeVideo > lastScoreRecord;
        // True only if the combined score beats the old record and some points came after the
        // video. For example, 80 before, 30 after and a record of 100 give a total of 110, which
        // is above 100, and 30 is above 0, so this is true while newRecord is false.
        bool newRecordLastScore = (totalScore > lastScoreRecord) && scoreAfterVideo > 0;
        
        Dictionary<string, object> analyticsData = new Dictionary<string, object>();
        analyticsData.Add("Normal goals", normalGoals);
        analyticsData.Add("Perfect goals", perfectGoals);
        analyticsData.Add("Total goals", goals);
        analyticsData.Add("Watched video", watchedVideo);
        analyticsData.Add("Level", level);
        analyticsData.Add("Score before video", scoreBeforeVideo);
        analyticsData.Add("Score after video", scoreAfterVideo);
        analyticsData.Add("Total score", totalScore);
        analyticsData.Add("New record before video", newRecord);
        analyticsData.Add("New record after video", newRecordLastScore);
        UnityEngine.Analytics.Analytics.CustomEvent(ID_SHOOTOUT_FINISHED, analyticsData);
    }

    public void VideoNotFoundEvent()
    {
        UnityEngine.Analytics.Analytics.CustomEvent(ID_VIDEO_NOT_FOUND, null);
    }

    /// <summary>
    /// status is sent as a raw integer; its meaning is left to the caller.
    /// </summary>
    public void VideoStartedWithResultEvent(int status)
    {
        Dictionary<string, object> analyticsData = new Dictionary<string, object>();
        analyticsData.Add("Status", status);
        UnityEngine.Analytics.Analytics.CustomEvent(ID_VIDEO_STARTED, analyticsData);
    }

    /// <summary>
    /// Unity Analytics receives the score as an int, and AppsFlyer receives it as a string.
    /// </summary>
    public void ScoreSharedEvent(int score)
    {
        Dictionary<string, object> analyticsData = new Dictionary<string, object>();
        analyticsData.Add("Score", score);
        UnityEngine.Analytics.Analytics.CustomEvent(ID_SCORE_SHARED, analyticsData);

        Dictionary<string, string> valueList = new  Dictionary<string, string>();
        valueList.Add("Score", score.ToString());
        AppsFlyer.trackRichEvent(ID_SCORE_SHARED, valueList);
    }
    /// <summary>
    /// This event goes to AppsFlyer only, with no Unity Analytics counterpart.
    /// </summary>
    public void OneHundredGoalsEvent()
    {
        Dictionary<string, string> valueList = new  Dictionary<string, string>();
        valueList.Add(String.Empty, string.Empty);
        AppsFlyer.trackRichEvent(ID_ONE_HUNDRED_GOALS, valueList);
    }

}
