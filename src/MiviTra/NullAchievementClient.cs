/*
 * Achievement client that does nothing: every call is a no-op, no callback is invoked, and
 * Authenticated always returns true.
 */
using System;

namespace MiviTra
{
    public class NullAchievementClient : IAchievementClient
    {
        public void ShowAchievementsUI()
        {
        }

        public void Activate()
        {
        }

        public void Authenticate(Action<bool> callback)
        {
        }

        public void ReportProgress(AchievementMaster achievementMaster, double progress, Action<bool> callback)
        {
        }

        public bool Authenticated()
        {
            return true;
        }
    }
}
