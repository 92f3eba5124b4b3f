/*
 * Implements the achievement client for iOS, using Unity's Social API for sign-in and the
 * achievements UI. Progress is reported through a native function linked into the app, using each
 * entry's Game Center id.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace MiviTra
{
    public class iOSAchievementClient : IAchievementClient
    {
        /// <summary>
        /// "__Internal" binds to a function compiled into the app itself rather than to a separate
        /// library.
        /// </summary>
        [DllImport("__Internal")]
        public static extern void _ReportAchievement(string achievementID, float progress);

        public void ShowAchievementsUI()
        {
            Social.ShowAchievementsUI();
        }

        public void Activate()
        {
        }

        public void Authenticate(Action<bool> callback)
        {
            Social.localUser.Authenticate(callback);
        }

        public void ReportProgress(AchievementMaster achievementMaster, double progress, Action<bool> callback)
        {
            // The native call receives the Game Center id and a fixed 100; the progress argument
            // and the callback are not passed on.
            _ReportAchievement(achievementMaster.GameCenterAchievementId, 100f);
        }

        /// <summary>
        /// Any exception raised while reading the sign-in flag yields false instead of propagating.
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
