/// <summary>
/// Keeps score and streaks for one run of shots and reports achievements and progress steps to the
/// SocialServices object it was given. Each goal goes through goalAchievementCheck, which adds to
/// score, compares the goal's time with the previous goal's, and reports unlocks for score
/// thresholds and streaks; each miss goes through missAchievementCheck, which reports miss-related
/// unlocks and then zeroes score and both streaks. The fields last and fLastTime carry the previous
/// event and its time from one call to the next, so calls must arrive in play order. Init clears
/// the run state. LevelAchievementCheck, ShareAchievementCheck and
/// SemiUnlockProgressiveAchievements report fixed ids and touch none of this state.
/// </summary>
public class Achievements
{
    private SocialServices social;

    private enum Event
    {
        Nothing, Goal, Perfect, Miss
    }
    private Event last;
    private float fTime, fLastTime;

    private int goalsInConsecutiveSeconds;
    private int consecutivePerfects;

    private int score;
    private int perfects;
    private int misses;

    public Achievements(SocialServices social)
    {
        this.social = social;
        Init();
    }

    public void Init()
    {
        score = misses = 0;
        last = Event.Nothing;
        fTime = fLastTime = 0f;
        goalsInConsecutiveSeconds = consecutivePerfects = 0;
    }

    public void goalAchievementCheck(int seconds, int milis, bool perfect)
    {
        int goalValue = perfect ? GameManager.GOAL_PERFECT_VALUE : 1;
        score += goalValue;
        perfects += perfect ? 1 : 0;
        fTime = seconds + (milis / 100.0f);

        if ((last == Event.Goal || last == Event.Perfect) && (fTime - fLastTime) < 1.4f)
            goalsInConsecutiveSeconds++;
        else
            goalsInConsecutiveSeconds = 1;

        if (perfect && last == Event.Perfect)
            consecutivePerfects++;
        else if (perfect)
            consecutivePerfects = 1;
        else
            consecutivePerfects = 0;

        social.ReportAchievement("ACHIEVEMENT_ID_01");
        if (perfect)
        {
            social.ReportProgress("ACHIEVEMENT_ID_02", goalValue, 20.0);
            social.ReportProgress("ACHIEVEMENT_ID_03", goalValue, 2.0);
            social.ReportProgress("ACHIEVEMENT_ID_04", goalValue, 0.668);
            social.ReportProgress("ACHIEVEMENT_ID_05", goalValue, 0.3334);
            social.ReportProgress("ACHIEVEMENT_ID_06", goalValue, 0.2);
        }
        else
        {
            social.ReportProgress("ACHIEVEMENT_ID_02", goalValue, 10.0);
            social.ReportProgress("ACHIEVEMENT_ID_03", goalValue, 1.0);
            social.ReportProgress("ACHIEVEMENT_ID_04", goalValue, 0.334);
            social.ReportProgress("ACHIEVEMENT_ID_05", goalValue, 0.1667);
            social.ReportProgress("ACHIEVEMENT_ID_06", goalValue, 0.1);
        }

        if (score == 10 || score == 11)
        { social.ReportAchievement("ACHIEVEMENT_ID_07"); }

        if (score == 16 || score == 17)
        { social.ReportAchievement("ACHIEVEMENT_ID_08"); }

        if (score == 24 || score == 25)
        { social.ReportAchievement("ACHIEVEMENT_ID_09"); }

        if (score == 34 || score == 35)
        { social.ReportAchievement("ACHIEVEMENT_ID_10"); }

        if (score == 50 || score == 51)
        { social.ReportAchievement("ACHIEVEMENT_ID_11"); }

        if (perfect)
        { social.ReportAchievement("ACHIEVEMENT_ID_12"); }

        if (perfect && consecutivePerfects == 2)
        { social.ReportAchievement("ACHIEVEMENT_ID_13"); }

        if (perfect && consecutivePerfects == 3)
        { social.ReportAchievement("ACHIEVEMENT_ID_14"); }

        if (perfect && consecutivePerfects == 4)
        { social.ReportAchievement("ACHIEVEMENT_ID_15"); }

        if (perfect && consecutivePerfects == 5)
        { social.ReportAchievement("ACHIEVEMENT_ID_16"); }

        if (goalsInConsecutiveSeconds == 8)
        { social.ReportAchievement("ACHIEVEMENT_ID_17"); }

        if (goalsInConsecutiveSeconds == 14)
        { social.ReportAchievement("ACHIEVEMENT_ID_18"); }

        if (goalsInConsecutiveSeconds == 22)
        { social.ReportAchievement("ACHIEVEMENT_ID_19"); }

        if (goalsInConsecutiveSeconds == 32)
        { social.ReportAchievement("ACHIEVEMENT_ID_20"); }

        last = perfect ? Event.Perfect : Event.Goal;
        fLastTime = fTime;
        misses = 0;
    }

    public void missAchievementCheck(int seconds, int milis, int milisMin, int milisMax)
    {
        int milisPastMax = milis - milisMax;
        int milisPastMin = milisMin - milis;

        misses++;
        if (score == 0)
        {
            if (misses == 1 && score == 0)
            { social.ReportAchievement("ACHIEVEMENT_ID_21"); }

            social.ReportProgress("ACHIEVEMENT_ID_22", 1, 10.0);
        }

        if (milis == 50)
        { social.ReportAchievement("ACHIEVEMENT_ID_23"); }

        if (milisPastMax == 1 || milisPastMin == 1)
        { social.ReportAchievement("ACHIEVEMENT_ID_24"); }

        last = Event.Miss;
        consecutivePerfects = goalsInConsecutiveSeconds = 0;
        perfects = score = 0;
    }

    public void LevelAchievementCheck(int level)
    {
        if (level == 2)
        { social.ReportAchievement("ACHIEVEMENT_ID_25"); }
        else if (level == 3)
        { social.ReportAchievement("ACHIEVEMENT_ID_26"); }
        else if (level == 4)
        { social.ReportAchievement("ACHIEVEMENT_ID_27"); }
    }

    public void ShareAchievementCheck()
    {
        social.ReportAchievement("ACHIEVEMENT_ID_28");
    }

    public void SemiUnlockProgressiveAchievements()
    {
        social.ReportProgress("ACHIEVEMENT_ID_03", 95, 95.0);
        social.ReportProgress("ACHIEVEMENT_ID_04", 292, 97.528);
        social.ReportProgress("ACHIEVEMENT_ID_05", 590, 98.353);
        social.ReportProgress("ACHIEVEMENT_ID_06", 985, 98.5);
    }
}
