/*
 * Implements the achievement client for Android on Unity's Social API, after making Google Play
 * Games the active platform. Reports use each entry's Google Play id, and opening the achievements
 * UI signs the user in first when needed.
 */
using System;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace MiviTra
{
    public class AndroidAchievementClient : IAchievementClient
    {
        public void ShowAchievementsUI()
        {
            if (Authenticated())
            {
                Social.ShowAchievementsUI();
            }
            else
            {
                // When not signed in, sign-in is attempted and the UI opens only if it succeeds; a
                // failure is just logged.
                Authenticate(isSuccess =>
                {
                    if (isSuccess)
                    {
                        Social.ShowAchievementsUI();
                    }
                    else
                    {
                        Debug.Log("Failed to authenticate");
                    }
                });
            }
        }

        public void Activate()
        {
            // Enables the plugin's debug logging before activation.
            PlayGamesPlatform.DebugLogEnabled = true;
            PlayGamesPlatform.Activate();
        }

        public void Authenticate(Action<bool> callback)
        {
            Social.localUser.Authenticate(callback);
        }

        public void ReportProgress(AchievementMaster achievementMaster, double progress, Action<bool> callback)
        {
            Social.ReportProgress(achievementMaster.GooglePlayAchievementId, progress, callback);
        }

        /// <summary>
        /// Any exception raised while reading the sign-in flag is treated as not signed in, so this
        /// returns false instead of throwing.
        /// </summary>
        public bool Authenticated()
        {
            try
            {
                return Social.localUser.authenticated;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
