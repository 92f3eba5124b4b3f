using System;

namespace MiviTra
{
    /// <summary>
    /// A platform's achievement service, as AchievementManager uses it.
    /// </summary>
    public interface IAchievementClient
    {
        void ShowAchievementsUI();

        void Activate();

        void Authenticate(Action<bool> callback);

        void ReportProgress(AchievementMaster achievementMaster, double progress, Action<bool> callback);

        bool Authenticated();
    }
}
