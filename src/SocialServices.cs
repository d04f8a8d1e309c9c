/*
 * Wraps Google Play Games sign-in, achievements and leaderboards behind Unity's Social API. The
 * player's best score is kept in PlayerPrefs under PLAYER_SCORE, with a static copy in
 * scoreRecord. Constructing this class activates Play Games and starts sign-in, and a successful
 * login loads the player's leaderboard entry and achievement progress. When the online score
 * arrives, the larger of it and the stored score is saved and onDataReceived is raised, so a
 * handler should be attached before sign-in can complete.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
 
public class SocialServices
{
 
    public SocialServices()
    {
        // The stored record is read before sign-in starts, so scoreRecord holds it even if sign-in
        // fails.
        scoreRecord = PlayerPrefs.GetInt(NAME_PLAYER_SCORE, 0);
        achievements = new Dictionary<string, double>();
        PlayGamesPlatform.Activate();
        SignIn();
    }

    public event Action onDataReceived;

    public static int scoreRecord = 0;

    private const string NAME_PLAYER_SCORE = "PLAYER_SCORE";

    private Dictionary<string, double> achievements;

    private const string leaderboardScore = "YOUR_LEADERBOARD_ID";
    private bool loadedAchieves = false;

    private string userId;

    public void SignIn()
    {
        Social.localUser.Authenticate(loginCallback);
    }

    public static void SignOut()
    {
        PlayGamesPlatform.Instance.SignOut();
    }

    public void ReportProgress(string achievementId, int Android_stepValue, Double iOS_stepValue)
    {
        // Increments the achievement by Android_stepValue steps through Play Games.
        PlayGamesPlatform.Instance.IncrementAchievement(achievementId, Android_stepValue, progressCallback);
    }

    public static void ResetIOSAchievements()
    {
    }

    public void ReportScore(int score, string leaderboardId)
    {
        // Only a score strictly above the stored record is saved, and it is submitted only when
        // the user is signed in. A score equal to the record is neither saved nor sent.
        scoreRecord = PlayerPrefs.GetInt(NAME_PLAYER_SCORE, 0);
        if (score > scoreRecord)
        {
            scoreRecord = score;
            PlayerPrefs.SetInt(NAME_PLAYER_SCORE, score);
            if (Social.localUser.authenticated)
            {
                Social.ReportScore(score, leaderboardId, scoreCallback);
            }
        }
    }

    public void ReportAchievement(string achievementId)
    {
        // The value 100.0 is Social.ReportProgress's percentage for a fully completed achievement.
        Social.ReportProgress(achievementId, 100.0, achievementCallback);
    }

    public void LoadAchievements()
    {
        Social.LoadAchievements(loadAchievementsCallback);
    }

    public void ShowAchievements()
    {
        Social.ShowAchievementsUI();
    }

    public void ShowLeaderboard()
    {
        Social.ShowLeaderboardUI();
    }

    public static bool Authenticathed()
    {
        return Social.localUser.authenticated;
    }

    public static string GetUserId()
    {
        return Social.localUser.id;
    }

    private void LoadGoalScores()
    {
        // Requests one entry centred on the player from the public all-time leaderboard, which is
        // the player's own score.
        PlayGamesPlatform.Instance.LoadScores(
            leaderboardScore, 
            LeaderboardStart.PlayerCentered, 
            1, 
            LeaderboardCollection.Public, 
            LeaderboardTimeSpan.AllTime,
            LoadScoresCallback);
    }

    /// <summary>
    /// Overwrites existing progress or adds a new entry. Exceptions are caught and ignored, so the
    /// call always returns normally.
    /// </summary>
    private void SetAchievementProgress(string achievementId, double progress)
    {
        if (achievements.ContainsKey(achievementId))
        {
            try
            {
                achievements[achievementId] = progress;
            }
            catch (Exception)
            {

            }
            return;
        }
        try
        {
            achievements.Add(achievementId, progress);
        }
        catch (ArgumentException){}
    }

    /// <summary>
    /// Returns 0 for an id that has no entry.
    /// </summary>
    private double GetAchievementProgress(string achievementId)
    {
        if (achievements.ContainsKey(achievementId))
        {
            try
            {
                return achievements[achievementId];
            }
            catch (Exception)
            {
                return 0;
            }
        }
        return 0;
    }

    /// <summary>
    /// Adds an entry for each achievement whose percentCompleted is a number, and skips NaN values.
    /// Ids already present keep their existing value. loadedAchieves is set to true even when the
    /// array is empty.
    /// </summary>
    void loadAchievementsCallback(IAchievement[] achievements)
    {
        foreach (IAchievement a in achievements)
        {
            if (!Double.IsNaN(a.percentCompleted))
            {
                if (!this.achievements.ContainsKey(a.id))
                {
                    try
                    {
                        this.achievements.Add(a.id, a.percentCompleted);
                    }
                    catch (ArgumentException) { }
                }
            }
        }
        loadedAchieves = true;
    }

    /// <summary>
    /// The callback may not arrive on Unity's main thread, so the PlayerPrefs work is moved onto
    /// the game thread. A player with no leaderboard score yet counts as 0 online.
    /// </summary>
    void LoadScoresCallback(LeaderboardScoreData data)
    {
        int netScore = data.PlayerScore == null ? 0 : (int)data.PlayerScore.value;
        GooglePlayGames.OurUtils.PlayGamesHelperObject.RunOnGameThread(() =>
        {
            TakeGreaterRecordScore(true, netScore);
        });
    }

    /// <summary>
    /// Keeps the higher of the stored and online scores and writes it back even when it is
    /// unchanged. For example, stored 50 and online 80 saves 80, while stored 90 and online 80
    /// keeps 90. When onlineResult is false, the stored value is kept.
    /// </summary>
    void TakeGreaterRecordScore(bool onlineResult, int netScore)
    {
        scoreRecord = PlayerPrefs.GetInt(NAME_PLAYER_SCORE, 0);
        if (onlineResult && scoreRecord < netScore)
        {
            scoreRecord = netScore;
        }

        PlayerPrefs.SetInt(NAME_PLAYER_SCORE, scoreRecord);
        // Raised after the record has been saved, so handlers can read the updated scoreRecord.
        onDataReceived();
    }

    private void loginCallback(bool success)
    {
        // When sign-in fails, nothing is loaded and onDataReceived is never raised.
        if (success)
        {
            LoadGoalScores();
            LoadAchievements();
        }
    }

    private void achievementCallback(bool success)
    {
    }

    private void progressCallback(bool success)
    {
    }

    private void scoreCallback(bool success)
    {
    }
}
