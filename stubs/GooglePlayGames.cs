// Stand-in for Google Play Games (GooglePlayGames), the sign-in and achievements service: a plain stand-in, not
// the plugin. Sign-in always succeeds; reported achievements are kept in memory and printed to Console.Out.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public sealed class PlayGamesPlatform : ISocialPlatform
    {
        private readonly PlayGamesLocalUser _localUser = new PlayGamesLocalUser();
        private readonly List<string> _reportedIds = new List<string>();
        private readonly Dictionary<string, double> _progress = new Dictionary<string, double>();

        private PlayGamesPlatform()
        {
        }

        /// <summary>
        /// Nothing reads this flag in this stub; in the plugin it turns on debug logging.
        /// </summary>
        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

        /// <summary>Makes Play Games the platform behind UnityEngine.Social.</summary>
        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser => _localUser;

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (!_progress.ContainsKey(achievementID))
            {
                _reportedIds.Add(achievementID);
            }
            _progress[achievementID] = progress;
            Console.Out.WriteLine("Achievement reported: {0} {1}", achievementID, progress);
            callback?.Invoke(true);
        }

        /// <summary>
        /// The plugin opens the native achievements screen; this stub prints the list instead, in
        /// the order each achievement was first reported.
        /// </summary>
        public void ShowAchievementsUI()
        {
            if (_reportedIds.Count == 0)
            {
                Console.Out.WriteLine("Achievements: none reported");
                return;
            }
            Console.Out.WriteLine("Achievements: {0} reported", _reportedIds.Count);
            foreach (var id in _reportedIds)
            {
                Console.Out.WriteLine("  {0} {1}", id, _progress[id]);
            }
        }
    }

    public sealed class PlayGamesLocalUser : ILocalUser
    {
        internal PlayGamesLocalUser()
        {
        }

        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback?.Invoke(true);
        }
    }
}
