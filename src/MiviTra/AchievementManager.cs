/*
 * Turns player progress into platform achievement reports. A table keyed by achievement type holds
 * each achievement's Game Center and Google Play ids, together with the battle id and threshold it
 * is checked against. One persistent instance creates an IAchievementClient from
 * AchievementClientFactory, then activates and signs it in during Awake. Game code calls
 * MissionAllClear, DailyBeatNum or BuyShop, which read the user's histories and master data from
 * the ResultManager singleton, compare them with the table, and report 100 progress for each
 * achievement met. The stage and daily checks then re-check their matching aggregate achievement.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace MiviTra
{
    /// <summary>
    /// Reports always send 100, which is full completion, and never partial progress. An
    /// achievement is reported again on every later call that still meets its threshold, so callers
    /// need not track what was already sent.
    /// </summary>
    public class AchievementManager : SingletonMonoBehaviour<AchievementManager>
    {
        /// <summary>
        /// Set once in the constructor and used for every activation, sign-in, achievements-UI and
        /// progress call; reports go through it whether or not sign-in succeeded.
        /// </summary>
        private readonly IAchievementClient _achievementClient;

        /// <summary>
        /// Each value is an array read in declaration order, so First() on a type returns its first
        /// entry (Id 1 for MissionAllSingle). Indexing a type that is not a key throws
        /// KeyNotFoundException, so any new AchievementType used by a check needs an entry here.
        /// </summary>
        private readonly Dictionary<AchievementType, IEnumerable<AchievementMaster>>
            _achievement =
                new Dictionary<AchievementType, IEnumerable<AchievementMaster>>
                {
                    {
                        AchievementType.MissionAllSingle,
                        new[]
                        {
                            new AchievementMaster
                            {
                                // Stage entries: BattleId is the stage id (1–15) and Value is not
                                // read.
                                Id = 1,
                                Type = AchievementType.MissionAllSingle,
                                BattleId = 1,
                                Value = 0,
                                GameCenterAchievementId = "Stage01Mission",
                                GooglePlayAchievementId = "GOOGLE_PLAY_ACHIEVEMENT_ID_01"
                            },
                            new AchievementMaster
                            {
                                Id = 2,
                                Type = AchievementType.MissionAllSingle,
                                BattleId = 2,
                                Value = 0,
                                GameCenterAchievementId = "Stage02Mission",
                                GooglePlayAchievementId = "GOOGLE_PLAY_ACHIEVEMENT_ID_02"
                            },
                            new AchievementMaster
                            {
                                Id = 3,
                                Type = AchievementType.MissionAllSingle,
                                BattleId = 3,
                                Value = 0,
                                GameCenterAchievementId = "Stage03Mission",
                                GooglePlayAchievementId = "GOOGLE_PLAY_ACHIEVEMENT_ID_03"
                            },
                            new AchievementMaster
                            {
                                Id = 4,
                                Type = AchievementType.MissionAllSingle,
                                BattleId = 4,
                                Value = 0,
                                GameCenterAchievementId = "Stage04Mission",
                                GooglePlayAchievementId = "GOOGLE_PLAY_ACHIEVEMENT_ID_04"
                            },
                            new AchievementMaster
                            {
                                Id = 5,
                                Type = AchievementType.MissionAllSingle,
                                BattleId = 5,
                                Value = 0,
                                GameCenterAchievementId = "Stage05Mission",
                                GooglePlayAchievementId = "GOOGLE_PLAY_ACHIEVEMENT_ID_05"
                            },
                            new AchievementMaster
                            {
                                Id = 6,
                                Type = AchievementType.MissionAllSingle,
                                BattleId = 6,
                                Value = 0,
                                GameCenterAchievementId = "Stage06Mission",
                                GooglePlayAchievementId = "GOOGLE_PLAY_ACHIEVEMENT_ID_06"
                            },
                            new AchievementMaster
                            {
                                Id = 7,
                                Type = AchievementType.MissionAllSingle,
                                BattleId = 7,
                                Value = 0,
                                GameCenterAchievementId = "Stage07Mission",
                                GooglePlayAchievementId = "GOOGLE_PLAY_ACHIEVEMENT_ID_07"
                            },
                            new AchievementMaster
                            {
                                Id = 8,
                                Type = AchievementType.MissionAllSingle,
                                BattleId = 8,
                                Value = 0,
                                GameCenterAchievementId = "Stage08Mission",
                                GooglePlayAchievementId = "GOOGLE_PLAY_ACHIEVEMENT_ID_08"
                            },
                            new AchievementMaster
                            {
                                Id = 9,
                                Type = AchievementType.MissionAllSingle,
                                BattleId = 9,
                                Value = 0,
                                GameCenterAchievementId = "Stage09Mission",
                                GooglePlayAchievementId = "GOOGLE_PLAY_ACHIEVEMENT_ID_09"
                            },
                            new AchievementMaster
                            {
                                Id = 10,
                                Type = AchievementType.MissionAllSingle,
                                BattleId = 10,
                                Value = 0,
                                GameCenterAchievementId = "Stage10Mission",
                                GooglePlayAchievementId = "GOOGLE_PLAY_ACHIEVEMENT_ID_10"
                            },
                            new AchievementMaster
                            {
                                Id = 11,
                                Type = AchievementType.MissionAllSingle,
                                BattleId = 11,
                                Value = 0,
                                GameCenterAchievementId = "Stage11Mission",
                                GooglePlayAchievementId = "GOOGLE_PLAY_ACHIEVEMENT_ID_11"
                            },
                            new AchievementMaster
                            {
                                Id = 12,
                                Type = AchievementType.MissionAllSingle,
                                BattleId = 12,
                                Value = 0,
                                GameCenterAchievementId = "Stage12Mission",
                                GooglePlayAchievementId = "GOOGLE_PLAY_ACHIEVEMENT_ID_12"
                            },
                            new AchievementMaster
                            {
                                Id = 13,
                                Type = AchievementType.MissionAllSingle,
                                BattleId = 13,
                                Value = 0,
                                GameCenterAchievementId = "Stage13Mission",
                                GooglePlayAchievementId = "GOOGLE_PLAY_ACHIEVEMENT_ID_13"
                            },
                            new AchievementMaster
                            {
                                Id = 14,
                                Type = AchievementType.MissionAllSingle,
                                BattleId = 14,
                                Value = 0,
                                GameCenterAchievementId = "Stage14Mission",
                                GooglePlayAchievementId = "GOOGLE_PLAY_ACHIEVEMENT_ID_14"
                            },
                            new AchievementMaster
                            {
                                Id = 15,
                                Type = AchievementType.MissionAllSingle,
                                BattleId = 15,
                                Value = 0,
                                GameCenterAchievementId = "Stage15Mission",
                                GooglePlayAchievementId = "GOOGLE_PLAY_ACHIEVEMENT_ID_15"
                            }
                        }
                    },
                    {
                        AchievementType.MissionAllMulti,
                        new[]
                        {
                            new AchievementMaster
                            {
                                // BattleId is left unset here because MissionCount reads only
                                // Value, which is the number of fully cleared battles needed. With
                                // 15 such battles, count 15 meets the threshold and 14 does not.
                                Id = 16,
                                Type = AchievementType.MissionAllMulti,
                                Value = 15,
                                GameCenterAchievementId = "StageAllMission",
                                GooglePlayAchievementId = "GOOGLE_PLAY_ACHIEVEMENT_ID_16"
                            }
                        }
                    },
                    {
                        AchievementType.DailySingle,
                        new[]
                        {
                            new AchievementMaster
                            {
                                // Daily entries are matched by BattleId (16 to 22) in
                                // DailyBeatNum. Value is the minimum high score, so a score of
                                // exactly 5000 qualifies and 4999 does not.
                                Id = 17,
                                Type = AchievementType.DailySingle,
                                BattleId = 16,
                                Value = 5000,
                                GameCenterAchievementId = "Sun07Attack",
                                GooglePlayAchievementId = "GOOGLE_PLAY_ACHIEVEMENT_ID_17"
                            },
                            new AchievementMaster
                            {
                                Id = 18,
                                Type = AchievementType.DailySingle,
                                BattleId = 17,
                                Value = 5000,
                                GameCenterAchievementId = "Mon07Attack",
                                GooglePlayAchievementId = "GOOGLE_PLAY_ACHIEVEMENT_ID_18"
                            },
                            new AchievementMaster
                            {
                                Id = 19,
                                Type = AchievementType.DailySingle,
                                BattleId = 18,
                                Value = 5000,
                                GameCenterAchievementId = "Tue07Attack",
                                GooglePlayAchievementId = "GOOGLE_PLAY_ACHIEVEMENT_ID_19"
                            },
                            new AchievementMaster
                            {
                                Id = 20,
                                Type = AchievementType.DailySingle,
                                BattleId = 19,
                                Value = 5000,
                                GameCenterAchievementId = "Wed07Attack",
                                GooglePlayAchievementId = "GOOGLE_PLAY_ACHIEVEMENT_ID_20"
                            },
                            new AchievementMaster
                            {
                                Id = 21,
                                Type = AchievementType.DailySingle,
                                BattleId = 20,
                                Value = 5000,
                                GameCenterAchievementId = "Thu07Attack",
                                GooglePlayAchievementId = "GOOGLE_PLAY_ACHIEVEMENT_ID_21"
                            },
                            new AchievementMaster
                            {
                                Id = 22,
                                Type = AchievementType.DailySingle,
                                BattleId = 21,
                                Value = 5000,
                                GameCenterAchievementId = "Fri07Attack",
                                GooglePlayAchievementId = "GOOGLE_PLAY_ACHIEVEMENT_ID_22"
                            },
                            new AchievementMaster
                            {
                                Id = 23,
                                Type = AchievementType.DailySingle,
                                BattleId = 22,
                                Value = 5000,
                                GameCenterAchievementId = "Sat07Attack",
                                GooglePlayAchievementId = "GOOGLE_PLAY_ACHIEVEMENT_ID_23"
                            }
                        }
                    },
                    {
                        AchievementType.DailyAll,
                        new[]
                        {
                            new AchievementMaster
                            {
                                // Value is the score threshold that DailyCount applies to every
                                // daily high-score record. The number of qualifying records
                                // required, 7, is written in DailyCount and not stored here.
                                Id = 24,
                                Type = AchievementType.DailyAll,
                                BattleId = 0,
                                Value = 5000,
                                GameCenterAchievementId = "All07Attack",
                                GooglePlayAchievementId = "GOOGLE_PLAY_ACHIEVEMENT_ID_24"
                            }
                        }
                    },
                    {
                        AchievementType.ShopInfo,
                        new[]
                        {
                            new AchievementMaster
                            {
                                // Value is a purchase count for items of the matching shop type.
                                // BuyShop reports every entry whose Value is at or below the
                                // count, so a 10th purchase reports both the 1 and 10 entries
                                // again.
                                Id = 25,
                                Type = AchievementType.ShopInfo,
                                BattleId = 0,
                                Value = 1,
                                GameCenterAchievementId = "Dictionary01Buy",
                                GooglePlayAchievementId = "GOOGLE_PLAY_ACHIEVEMENT_ID_25"
                            },
                            new AchievementMaster
                            {
                                Id = 26,
                                Type = AchievementType.ShopInfo,
                                BattleId = 0,
                                Value = 10,
                                GameCenterAchievementId = "Dictionary10Buy",
                                GooglePlayAchievementId = "GOOGLE_PLAY_ACHIEVEMENT_ID_26"
                            },
                            new AchievementMaster
                            {
                                Id = 27,
                                Type = AchievementType.ShopInfo,
                                BattleId = 0,
                                Value = 22,
                                GameCenterAchievementId = "Dictionary22Buy",
                                GooglePlayAchievementId = "GOOGLE_PLAY_ACHIEVEMENT_ID_27"
                            }
                        }
                    },
                    {
                        AchievementType.ShopAvatar,
                        new[]
                        {
                            new AchievementMaster
                            {
                                // Same thresholds as the ShopInfo entries, but counted over
                                // purchases whose shop item type is Avatar.
                                Id = 28,
                                Type = AchievementType.ShopAvatar,
                                BattleId = 0,
                                Value = 1,
                                GameCenterAchievementId = "Avatar01Buy",
                                GooglePlayAchievementId = "GOOGLE_PLAY_ACHIEVEMENT_ID_28"
                            },
                            new AchievementMaster
                            {
                                Id = 29,
                                Type = AchievementType.ShopAvatar,
                                BattleId = 0,
                                Value = 10,
                                GameCenterAchievementId = "Avatar10Buy",
                                GooglePlayAchievementId = "GOOGLE_PLAY_ACHIEVEMENT_ID_29"
                            },
                            new AchievementMaster
                            {
                                Id = 30,
                                Type = AchievementType.ShopAvatar,
                                BattleId = 0,
                                Value = 22,
                                GameCenterAchievementId = "Avatar22Buy",
                                GooglePlayAchievementId = "GOOGLE_PLAY_ACHIEVEMENT_ID_30"
                            }
                        }
                    }
                };

        /// <summary>
        /// The client is chosen in the constructor, so it exists before Awake runs. A duplicate
        /// that Awake removes has still created its own client, but never activates it.
        /// </summary>
        public AchievementManager()
        {
            _achievementClient = AchievementClientFactory.Create();
        }

        /// <summary>
        /// Only the component that Instance refers to survives. A duplicate removes itself and
        /// returns before any activation or sign-in, so those calls happen once for the persistent
        /// manager, which then outlives scene loads.
        /// </summary>
        public void Awake()
        {
            if (this != Instance)
            {
                Destroy(this);
                return;
            }
            DontDestroyOnLoad(gameObject);

            // Activate has to run before Authenticate; on the Android client, Activate is what
            // makes Play Games the Social platform that the sign-in then uses.
            _achievementClient.Activate();
            _achievementClient.Authenticate(ProcessAuthentication);
        }

        /// <summary>
        /// Only logs the outcome. No flag is kept, and later reports are sent the same way after a
        /// failed sign-in.
        /// </summary>
        private void ProcessAuthentication(bool success)
        {
            if (success)
            {
                Debug.Log("Authenticated, checking achievements");
            }
            else
            {
                Debug.Log("Failed to authenticate");
            }
        }

        public void ShowAchievementsUI()
        {
            _achievementClient.ShowAchievementsUI();
        }

        /// <summary>
        /// First throws InvalidOperationException for a battleId outside 1–15. If the user has
        /// fewer history rows for the battle than it has mission masters, the method returns early
        /// and MissionCount is skipped. Example: battle 3 has 4 missions and the user has 3 rows,
        /// so it stops; with 4 rows all clear, the Stage03 entry is reported and the aggregate is
        /// re-checked.
        /// </summary>
        public void MissionAllClear(int battleId)
        {
            var achievementMaster = _achievement[AchievementType.MissionAllSingle].First(x => x.BattleId == battleId);

            var missionHistories = SingletonMonoBehaviour<ResultManager>
                .Instance.MiviTraUser.UserMissonHistoryList.Where(x => x.BattleId == battleId)
                .ToArray();

            var missionMasters = SingletonMonoBehaviour<ResultManager>
                .Instance.MiviTraContext.MissionMasterCacheRepository.FindByBattleId(battleId);

            // This early return also skips MissionCount, so the aggregate is only re-checked once
            // this battle has a history row for each of its missions.
            if (missionHistories.Length < missionMasters.Length) return;

            // All returns true on an empty array, so a battle with no mission masters and no
            // history rows counts as cleared.
            if (missionHistories.All(x => x.IsClear))
            {
                _achievementClient.ReportProgress(achievementMaster, 100, sucess => { });
            }

            // Runs even when not every mission here is clear, so the aggregate is re-checked after
            // any complete set of history rows.
            MissionCount();
        }

        /// <summary>
        /// Takes the KakoiSan masters of type StageClear and Buy, applies the same test to each
        /// master's BattleId (history rows at least as many as mission masters, and all clear), and
        /// compares the count with Value (15). Each master is counted on its own, so the count is
        /// per master and not per distinct battle.
        /// </summary>
        private void MissionCount()
        {
            var achievementMaster = _achievement[AchievementType.MissionAllMulti].First();

            var kakoiSansStageClear = SingletonMonoBehaviour<ResultManager>
                .Instance.MiviTraContext.KakoiSanMasterCacheRepository.FindByType(KakoiSanType.StageClear);

            var kakoiSansBuy = SingletonMonoBehaviour<ResultManager>
                .Instance.MiviTraContext.KakoiSanMasterCacheRepository.FindByType(KakoiSanType.Buy);

            var kakoiSans = kakoiSansStageClear.Concat(kakoiSansBuy).ToArray();

            var count = 0;

            foreach (var kakoiSan in kakoiSans)
            {
                var missionHistories = SingletonMonoBehaviour<ResultManager>
                    .Instance.MiviTraUser.UserMissonHistoryList.Where(x => x.BattleId == kakoiSan.BattleId)
                    .ToArray();

                var missionMasters = SingletonMonoBehaviour<ResultManager>
                    .Instance.MiviTraContext.MissionMasterCacheRepository.FindByBattleId(kakoiSan.BattleId);

                if (missionHistories.Length < missionMasters.Length) continue;

                if (missionHistories.All(x => x.IsClear))
                {
                    count++;
                }
            }

            if (count >= achievementMaster.Value)
            {
                _achievementClient.ReportProgress(achievementMaster, 100, sucess => { });
            }
        }

        /// <summary>
        /// First throws for a battleId outside 16–22. With no high-score record for the battle the
        /// method returns before DailyCount; otherwise DailyCount runs whether or not this battle's
        /// 5000 threshold was met.
        /// </summary>
        public void DailyBeatNum(int battleId)
        {
            var achievementMaster = _achievement[AchievementType.DailySingle].First(x => x.BattleId == battleId);
            var userDailyHighScoreHistory = SingletonMonoBehaviour<ResultManager>
                .Instance.MiviTraUser.UserDailyHighScoreHistoryList
                .FirstOrDefault(x => x.BattleId == battleId);
            if (userDailyHighScoreHistory == null) return;
            if (achievementMaster.Value <= userDailyHighScoreHistory.Score)
            {
                _achievementClient.ReportProgress(achievementMaster, 100, sucess => { });
            }

            DailyCount();
        }

        /// <summary>
        /// Counts high-score records at or above the DailyAll Value (5000) across the whole list,
        /// whatever their BattleId, and reports once at least 7 qualify. Six qualifying records
        /// report nothing; seven or more report.
        /// </summary>
        private void DailyCount()
        {
            var achievementMaster = _achievement[AchievementType.DailyAll].First();
            var count = 0;

            var userDailyHighScoreHistories = SingletonMonoBehaviour<ResultManager>
                .Instance.MiviTraUser.UserDailyHighScoreHistoryList.AsReadOnly();
            foreach (var userDailyHighScoreHistory in userDailyHighScoreHistories)
            {
                if (userDailyHighScoreHistory.Score >= achievementMaster.Value)
                {
                    count++;
                }
            }

            if (count >= 7)
            {
                _achievementClient.ReportProgress(achievementMaster, 100, sucess => { });
            }
        }

        /// <summary>
        /// Counts every purchase in the user's shop history whose item master has the given type;
        /// each history entry is cast to int and used as the item id. The count is then checked
        /// against every threshold for the matching achievement type. Example: 10 avatar purchases
        /// report the Avatar01Buy and Avatar10Buy entries but not Avatar22Buy.
        /// </summary>
        public void BuyShop(ShopItemType type)
        {
            var shopHistories = SingletonMonoBehaviour<ResultManager>.Instance.MiviTraUser.UserShopHistoryList;
            var count = 0;
            foreach (var shopHistory in shopHistories)
            {
                var shopMaster =
                    SingletonMonoBehaviour<ResultManager>.Instance.MiviTraContext.ShopItemMasterCacheRepository
                        .FindById((int) shopHistory);
                if (shopMaster.Type == type)
                {
                    count++;
                }
            }

            AchievementType achievementType;
            switch (type)
            {
                case ShopItemType.Avatar:
                    achievementType = AchievementType.ShopAvatar;
                    break;
                // KakoiSanStage purchases have no achievement, so the method returns after
                // counting and reports nothing; any other unlisted type throws.
                case ShopItemType.KakoiSanStage:
                    return;
                case ShopItemType.KakoiSanInfomation:
                    achievementType = AchievementType.ShopInfo;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }

            var achievementMasters = _achievement[achievementType];
            foreach (var achievementMaster in achievementMasters)
            {
                if (achievementMaster.Value <= count)
                {
                    _achievementClient.ReportProgress(achievementMaster, 100, sucess => { });
                }
            }
        }

        /// <summary>
        /// Reports progress 0 for the first MissionAllSingle entry, which is stage 1, through
        /// whichever client the factory chose.
        /// </summary>
        public void AchievementTest()
        {
            var achievementMaster = _achievement[AchievementType.MissionAllSingle].First();
            _achievementClient.ReportProgress(achievementMaster, 0, sucess => { });
        }
    }
}
