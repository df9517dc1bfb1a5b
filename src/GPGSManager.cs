using GooglePlayGames;
using UnityEngine;

// The game's Google Play Games wrapper: sign-in, leaderboard and achievements
public class GPGSManager
{
    private const string TotalScoreLeaderboardId = "YOUR_GPGS_TOTAL_SCORE_LEADERBOARD_ID";
    private const string BestScoreAchievementId = "YOUR_GPGS_BEST_SCORE_ACHIEVEMENT_ID";
    private const string BestKillscoreAchievementId = "YOUR_GPGS_BEST_KILLSCORE_ACHIEVEMENT_ID";
    private const string BestMaxComboAchievementId = "YOUR_GPGS_BEST_MAXCOMBO_ACHIEVEMENT_ID";
    private const string BestMoveScoreAchievementId = "YOUR_GPGS_BEST_MOVESCORE_ACHIEVEMENT_ID";
    private const string BestGetGoldAchievementId = "YOUR_GPGS_BEST_GETGOLD_ACHIEVEMENT_ID";
    private const string CharacterAchievementId = "YOUR_GPGS_CHARACTER_ACHIEVEMENT_ID";

    public void GoogleActivate()
    {
        PlayGamesPlatform.Activate();
    }

    public void Login()
    {
        Social.localUser.Authenticate((bool success) =>
        {
            Debug.Log("GPGS Login : " + success);
        });
    }

    public void LogOut()
    {
        PlayGamesPlatform.Instance.SignOut();
    }

    public void LeaderboardShow()
    {
        if (Social.localUser.authenticated)
        {
            Social.ShowLeaderboardUI();
        }
    }

    public void AchievementsShow()
    {
        if (Social.localUser.authenticated)
        {
            Social.ShowAchievementsUI();
        }
    }

    public void ReportTotalScore()
    {
        if (Social.localUser.authenticated)
        {
            Social.ReportScore(Persistent.Static.MyData.BestGameResult.TotalScore, TotalScoreLeaderboardId, (bool success) => { });
        }
    }

    public void BestScoreAchievement()
    {
        UnlockAchievement(BestScoreAchievementId);
    }

    public void BestKillscoreAchievement()
    {
        UnlockAchievement(BestKillscoreAchievementId);
    }

    public void BestMaxComboAchievement()
    {
        UnlockAchievement(BestMaxComboAchievementId);
    }

    public void BestMoveScoreAchievement()
    {
        UnlockAchievement(BestMoveScoreAchievementId);
    }

    public void BestGetGoldAchievement()
    {
        UnlockAchievement(BestGetGoldAchievementId);
    }

    public void CharacterAchievement()
    {
        UnlockAchievement(CharacterAchievementId);
    }

    private void UnlockAchievement(string achievementId)
    {
        if (Social.localUser.authenticated)
        {
            Social.ReportProgress(achievementId, 100.0, (bool success) => { });
        }
    }
}
