/*
 * Reports an achievement as fully complete, at 100, and logs whether the report succeeded.
 */
using UnityEngine;

public static class AchievementController
{
    public static void UnlockAchievement(string achievementID)
    {
        Social.ReportProgress(achievementID, 100.0, success => Debug.Log("Achievement " + achievementID + " reported: " + success));
    }
}
