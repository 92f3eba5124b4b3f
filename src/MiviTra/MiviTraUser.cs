/*
 * Tracks the player's progress and wallet and applies the game's rules to them: clamped currency,
 * a daily challenge count that resets by date, best daily scores, one-time shop purchases, the
 * chosen avatar, and which battles and stages are unlocked. Each section is loaded and saved on
 * its own, and SetUp loads all of them. The list fields stay null until SetUp runs. Methods that
 * change data save the affected section straight away. Stage progress runs through AddNextStage,
 * which checks the cached master data in _miviTraContext to unlock the next stage or battle.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using SydazaFW.Encryption;
using UnityEngine;
using SydazaFW;

namespace MiviTra
{
    /// <summary>
    /// Progress in one battle: the stages unlocked so far, each with its cleared flag.
    /// AddBattleStage and the default load create entries with only stage 1, uncleared.
    /// </summary>
    [Serializable]
    public class UserMissionModeData
    {
        public int BattleId;
        public List<UserStageData> StageIds;
    }

    [Serializable]
    public class UserStageData
    {
        public int StageId;
        public bool IsClear;
    }

    /// <summary>
    /// JsonUtility serializes objects but not bare lists, so the mission list is saved inside this
    /// one-field wrapper. The other list sections use wrapper classes in the same way.
    /// </summary>
    [Serializable]
    public class UserMissionModeDatas
    {
        public List<UserMissionModeData> UserMissiondetaList;
    }

    [Serializable]
    public class UserMissonHistory
    {
        public int BattleId;
        public int StageId;
        public int Serial;
        public bool IsClear;
    }

    [Serializable]
    public class UserMissonHistores
    {
        public List<UserMissonHistory> UserMissonHistoryList;
    }

    [Serializable]
    public class UserDailyHighScoreHistory
    {
        public int BattleId;
        public int Score;
    }

    [Serializable]
    public class UserDailyHighScoreHistores
    {
        public List<UserDailyHighScoreHistory> UserDailyHighScoreList;
    }

    [Serializable]
    public class UserShopHistores
    {
        /// <summary>
        /// Shop ids already bought. BuyShopItem checks this list before charging, so it never
        /// charges twice for the same id.
        /// </summary>
        public List<long> IdList;
    }

    [Serializable]
    public class UserInformation
    {
        /// <summary>
        /// Currency balance, held between 0 and 99999999 by CalculationRyo.
        /// </summary>
        public long Ryo;

        public bool IsGuideOff;

        public bool SeeOpningDemo;

        public bool IsOpenDailyMode;

        /// <summary>
        /// Holds the battle id passed to SelectAvatar. A value of 0 or below means no choice, and
        /// GetSelectAvatarName then uses its fixed default name.
        /// </summary>
        public int MyKakodama;

        public int ChallengeTimes;

        /// <summary>
        /// Date in yyyy/MM/dd form, written by UseDailyChallengeTimes and by the default load. It
        /// is compared as a string with today's date to decide whether ChallengeTimes resets to 2.
        /// </summary>
        public string LastChallengeTime;
    }

    /// <summary>
    /// Holds the player's save data in memory; each section is stored as AES-encrypted JSON in its
    /// own file under the MiviTra domain.
    /// </summary>
    public class MiviTraUser
    {
        /// <summary>
        /// Result of AddNextStage. BattleId and StageId are set only when Status is NewStage or
        /// NewBattle; with None they stay 0.
        /// </summary>
        public class NextStage
        {
            public NextStageStatus Status;
            public int BattleId;
            public int StageId;
        }

        public enum NextStageStatus
        {
            None = 1,
            NewStage = 2,
            NewBattle = 3,
        }

        private const string ProjectDomain = "MiviTra";

        /// <summary>
        /// Key under which the UserInformation section is stored; LoadUserInformation,
        /// SaveUserInformation and Delete all use it.
        /// </summary>
        private const string UserDailyModeDetaKey = "UserDailyMode";

        private const string UserMissonHistoryKey = "UserMissonHistory";

        private const string UserShopHistoryKey = "UserShopHistory";

        private const string UserDailyHighScoreHistoryKey = "UserDailyHighScoreHistory";

        private const string UserMissionModeDetaKey = "UserMissionModeDeta";

        private readonly AES _aes = new AES("YOUR_AES_KEY");
        /// <summary>
        /// Supplies the master caches used for avatar names, the daily battle, and the stage and
        /// battle lists in AddNextStage.
        /// </summary>
        private readonly MiviTraContext _miviTraContext;
        public UserInformation UserInformation = new UserInformation();
        /// <summary>
        /// These lists are null until SetUp, or the matching Load method, runs. The public methods
        /// read them without null checks.
        /// </summary>
        public List<UserMissonHistory> UserMissonHistoryList;
        public List<long> UserShopHistoryList;
        public List<UserDailyHighScoreHistory> UserDailyHighScoreHistoryList;
        public List<UserMissionModeData> UserMissionDataList;

        public MiviTraUser(MiviTraContext miviTraContext)
        {
            _miviTraContext = miviTraContext;
        }

        public MiviTraUser()
        {
            _miviTraContext = new MiviTraContext();
        }

        public void ViewOpeningDemo()
        {
            UserInformation.SeeOpningDemo = true;
            SaveUserInformation();
        }

        public void GuideOff(bool isGuideOff)
        {
            UserInformation.IsGuideOff = isGuideOff;
            SaveUserInformation();
        }
        /// <summary>
        /// Adds numeral (negative to spend), then clamps. Example: Ryo 100 with numeral -250 gives
        /// -150, which is stored as 0. The result is saved in every case.
        /// </summary>
        public void CalculationRyo(int numeral)
        {
            UserInformation.Ryo+=numeral;

            if (UserInformation.Ryo > 99999999)
            {
                UserInformation.Ryo = 99999999;
            }

            if (UserInformation.Ryo < 0)
                UserInformation.Ryo = 0;
            SaveUserInformation();
        }

        /// <summary>
        /// Returns today's remaining count. If the stored date is not today, the count is set to 2
        /// and saved, but the date is left unchanged. So until UseDailyChallengeTimes stamps
        /// today's date, each call on a new day sets the count to 2 again.
        /// </summary>
        public int GetDailyChallengeTimes()
        {
            var now = DateTime.Now;
            var nowDate = now.ToString("yyyy/MM/dd");
            if (nowDate.Equals(UserInformation.LastChallengeTime))
                return UserInformation.ChallengeTimes;
            UserInformation.ChallengeTimes = 2;
            SaveUserInformation();
            return UserInformation.ChallengeTimes;
        }

        /// <summary>
        /// Spending one challenge records today's date, which stops GetDailyChallengeTimes from
        /// resetting the count until the next day. At 0 or below it returns without any change, so
        /// a count left at 0 from an earlier day is only refreshed by GetDailyChallengeTimes.
        /// </summary>
        public void UseDailyChallengeTimes()
        {
            if (UserInformation.ChallengeTimes <= 0)
            {
                return;
            }

            UserInformation.ChallengeTimes--;
            var now = DateTime.Now;
            UserInformation.LastChallengeTime = now.ToString("yyyy/MM/dd");
            SaveUserInformation();
        }

        public List<int> BattleIdList()
        {
            return UserMissionDataList.Select(x=>x.BattleId).ToList();
        }
        
        /// <summary>
        /// Returns an empty list when the battle is not in the save.
        /// </summary>
        public List<int> StageIdList(int battleId)
        {
            var battleStageDatas = UserMissionDataList.FirstOrDefault(x => x.BattleId == battleId);
            if (battleStageDatas == null)
                return new List<int>();
            return battleStageDatas.StageIds.Select(x => x.StageId).ToList();
        }

        public int GetDailyHiScore(int battleId)
        {
            var dailyHighScoreHistory = UserDailyHighScoreHistoryList.FirstOrDefault(x => x.BattleId == battleId);
            if (dailyHighScoreHistory == null)
            {
                return 0;
            }
            return dailyHighScoreHistory.Score;
        }

        /// <summary>
        /// Returns true when a record is set, either as the battle's first score or as a strictly
        /// higher one. Example: with 10 stored, beatNum 10 returns false and saves nothing, while
        /// beatNum 11 stores 11 and returns true.
        /// </summary>
        public bool SaveDailyHiScore(int battleId, int beatNum)
        {
            var dailyHighScoreHistory = UserDailyHighScoreHistoryList.FirstOrDefault(x => x.BattleId == battleId);
            if (dailyHighScoreHistory == null)
            {
                UserDailyHighScoreHistoryList.Add(new UserDailyHighScoreHistory
                {
                    BattleId = battleId,
                    Score = beatNum
                });
                SaveUserDailyHighScoreHistory();
                return true;
            }

            if (dailyHighScoreHistory.Score >= beatNum)
            {
                return false;
            }
            dailyHighScoreHistory.Score = beatNum;
            SaveUserDailyHighScoreHistory();
            return true;
        }

        /// <summary>
        /// MyKakodama is looked up as a KakoiSanMaster id. At 0 or below, the fixed name ImgBall1
        /// is returned instead.
        /// </summary>
        public string GetSelectAvatarName()
        {
            if (UserInformation.MyKakodama <= 0)
            {
                return "ImgBall1";
            }

            var kakoisan = _miviTraContext.KakoiSanMasterCacheRepository.FindById(UserInformation.MyKakodama);
            return kakoisan.AvatarName;
        }

        /// <summary>
        /// The chosen avatar is identified by battleId, which GetSelectAvatarName later resolves
        /// through the master cache.
        /// </summary>
        public void SelectAvatar(long shopId, int battleId)
        {
            UserInformation.MyKakodama = battleId;
            SaveUserInformation();
        }

        /// <summary>
        /// A shopId already in the history returns at once, with no charge and no save. Each
        /// handled type records the id and subtracts ryo through CalculationRyo, which clamps and
        /// saves UserInformation. KakoiSanStage also unlocks the battle. An unhandled type throws
        /// before anything is added. AchievementManager is notified only after the shop history is
        /// written.
        /// </summary>
        public void BuyShopItem(ShopItemType type, long shopId, int battleId, int ryo, string avatarName = null)
        {
            if (UserShopHistoryList.Any(x => x == shopId))
            {
                return;
            }

            switch (type)
            {
                case ShopItemType.Avatar:
                    UserShopHistoryList.Add(shopId);
                    CalculationRyo(-ryo);
                    break;

                case ShopItemType.KakoiSanStage:
                    UserShopHistoryList.Add(shopId);
                    AddBattleStage(battleId);
                    CalculationRyo(-ryo);
                    break;

                case ShopItemType.KakoiSanInfomation:
                    UserShopHistoryList.Add(shopId);
                    CalculationRyo(-ryo);
                    break;

                default:
                    throw new ArgumentOutOfRangeException("type", type, null);
            }

            SaveUserShopHistory();
            SingletonMonoBehaviour<AchievementManager>.Instance.BuyShop(type);
        }

        /// <summary>
        /// Battles already present are skipped, so this method never adds a second entry for one
        /// battle. A new entry starts with only stage 1, uncleared, and the mission list is saved
        /// at once.
        /// </summary>
        private void AddBattleStage(int battleId)
        {
            if (UserMissionDataList.Any(x => x.BattleId == battleId))
            {
                return;
            }

            var data = new UserMissionModeData
            {
                BattleId = battleId,
                StageIds = new List<UserStageData>
                {
                    new UserStageData
                    {
                        IsClear = false,
                        StageId = 1
                    }
                }
            };
            UserMissionDataList.Add(data);
            SaveUserMissionModeDetaList();
        }

        /// <summary>
        /// Daily mode opens once battle 1 has more than 3 cleared stages: 4 cleared opens it, 3
        /// does not. Once open, the flag is saved, so later calls return true without checking
        /// progress.
        /// </summary>
        public bool IsOpenDaily()
        {
            if(UserInformation.IsOpenDailyMode)
            {
                return true;      
            }

            var battleStageDatas = UserMissionDataList.FirstOrDefault(x => x.BattleId == 1);
            if (battleStageDatas == null)
            {
                return false;
            }

            var clearCount = battleStageDatas.StageIds.Count(x => x.IsClear);
            if (clearCount > 3)
            {
                UserInformation.IsOpenDailyMode = true;
                SaveUserInformation();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Picks a master by the local weekday from the fixed table below. Every DayOfWeek has an
        /// entry, so the dictionary lookup always finds a key.
        /// </summary>
        public  KakoiSanMaster DailyModeKakoiSan()
        {
            var currentDate = DateTime.Now;
            var currentDay = currentDate.DayOfWeek;

            var days = new Dictionary<DayOfWeek, int>
            {
                {DayOfWeek.Sunday, 16},
                {DayOfWeek.Monday, 17},
                {DayOfWeek.Tuesday, 18},
                {DayOfWeek.Wednesday, 19},
                {DayOfWeek.Thursday, 20},
                {DayOfWeek.Friday, 21},
                {DayOfWeek.Saturday, 22}
            };
            return _miviTraContext.KakoiSanMasterCacheRepository.FindById(days[currentDay]);
        }
        /// <summary>
        /// Marks the stage cleared and saves, then unlocks at most one thing. If any stage of this
        /// battle is still uncleared, it returns None. Otherwise it adds the lowest master stage id
        /// of this battle that the save lacks and returns NewStage. If every master stage is
        /// already present, it returns None while any saved StageClear battle still has an
        /// uncleared stage; failing that, it adds the lowest StageClear battle not yet saved and
        /// returns NewBattle.
        /// </summary>
        public NextStage AddNextStage(int battleId, int stageId)
        {
          
            // First throws InvalidOperationException if the battle or stage is not in the save, so
            // callers must pass a battle and stage that are already unlocked.
            var battleStageDatas = UserMissionDataList.First(x => x.BattleId == battleId);
            var nowStage = battleStageDatas.StageIds.First(x => x.StageId == stageId);
            nowStage.IsClear = true;
            SaveUserMissionModeDetaList();

            // This finds the same entry again; nowStage belongs to it, so the cleared flag is
            // already visible here.
            battleStageDatas = UserMissionDataList.First(x => x.BattleId == battleId);
            if (battleStageDatas.StageIds.Any(x => !x.IsClear))
            {
                return  new NextStage{Status = NextStageStatus.None};
            }
            
            var currentBattleId = battleId;
            var saveStageId = battleStageDatas.StageIds.OrderBy(y=>y.StageId).Select(x => x.StageId).ToArray();
            var masterStageId = _miviTraContext.StageMasterCacheRepository.FindByBattleId(currentBattleId).OrderBy(y=>y.StageId).Select(x => x.StageId).ToArray();
            // Example: saved stages 1 and 2 are both cleared and the master has stages 1, 2 and 3.
            // Stage 3 is missing, so it is added uncleared and NewStage with StageId 3 is
            // returned.
            foreach (var masterStage in masterStageId)
            {
                if (saveStageId.Any(x => x == masterStage))
                {
                    continue;
                }
                var missionData = UserMissionDataList.First(x => x.BattleId == currentBattleId);
                missionData.StageIds.Add(new UserStageData
                {
                    IsClear = false,
                    StageId = masterStage
                });
                SaveUserMissionModeDetaList();
                return  new NextStage{Status = NextStageStatus.NewStage,BattleId = currentBattleId,StageId = masterStage};
            }
            
            // A new battle stays locked while any saved battle of type StageClear, including
            // battles other than this one, still has an uncleared stage.
            foreach (var missionModeDeta in UserMissionDataList)
            {
                if (missionModeDeta.StageIds.Any(x =>
                    x.IsClear == false && _miviTraContext.KakoiSanMasterCacheRepository.FindById(missionModeDeta.BattleId).Type == KakoiSanType.StageClear))
                {
                    return  new NextStage{Status = NextStageStatus.None};
                }
            }
            
            // Example: saved battles 1 and 2 with StageClear masters 1, 2 and 4 give battle 4,
            // added through AddBattleStage and returned as NewBattle with StageId 1.
            var saveBattleId = UserMissionDataList.OrderBy(x=>x.BattleId).Select(x=>x.BattleId).ToArray();
            var masterBattleIds = _miviTraContext.KakoiSanMasterCacheRepository.FindByType(KakoiSanType.StageClear).OrderBy(y=>y.BattleId).Select(x => x.BattleId).ToArray();
            foreach (var battleid in masterBattleIds)
            {
                if (saveBattleId.Any(x => x == battleid))
                {
                    continue;
                }

                AddBattleStage(battleid);
                return new NextStage{Status = NextStageStatus.NewBattle,BattleId = battleid,StageId = 1};
            }

            // Reached when every StageClear battle in the master is already in the save.
            return new NextStage{Status = NextStageStatus.None};
        }

        /// <summary>
        /// Must run before the other methods, which use the lists these loads create. The load
        /// order has no effect, because each load sets only its own section.
        /// </summary>
        public void SetUp()
        {
            LoadUserInformation();
            LoadUserDailyHighScoreHistory();
            LoadUserMissionModeDetaList();
            LoadUserMissonHistory();
            LoadUserShopHistory();
        }

        /// <summary>
        /// Removes the five stored files but leaves the in-memory fields unchanged; SetUp must run
        /// afterwards to return to the defaults.
        /// </summary>
        public void Delete()
        {
            FilePersistentManager.DeleteFileInDomain(UserDailyModeDetaKey, ProjectDomain);
            FilePersistentManager.DeleteFileInDomain(UserMissonHistoryKey, ProjectDomain);
            FilePersistentManager.DeleteFileInDomain(UserDailyHighScoreHistoryKey, ProjectDomain);
            FilePersistentManager.DeleteFileInDomain(UserMissionModeDetaKey, ProjectDomain);
            FilePersistentManager.DeleteFileInDomain(UserShopHistoryKey, ProjectDomain);
        }
        
        public void Save()
        {
            SaveUserInformation();
            SaveUserDailyHighScoreHistory();
            SaveUserMissionModeDetaList();
            SaveUserShopHistory();
            SaveUserMissonHistory();
        }

        public void LoadUserInformation()
        {
            // An empty result counts as no save. Defaults are built in memory, with Ryo 0, no
            // avatar and two daily challenges dated today, and are not written until a save.
            var loadText = FilePersistentManager.LoadStringDataWithDomain(UserDailyModeDetaKey, ProjectDomain);
            if (loadText == string.Empty)
            {
                var data = new UserInformation
                {
                    IsOpenDailyMode = false,
                    Ryo = 0,
                    SeeOpningDemo = false,
                    IsGuideOff = false,
                    ChallengeTimes = 2,
                    LastChallengeTime = DateTime.Now.ToString("yyyy/MM/dd")
                };
                UserInformation = data;
                return;
            }

            // Decrypts before parsing, the reverse of SaveUserInformation, which serializes and
            // then encrypts.
            loadText = _aes.Decrypt(loadText);
            UserInformation = JsonUtility.FromJson<UserInformation>(loadText);
        }

        public void SaveUserInformation()
        {
            var saveText = JsonUtility.ToJson(UserInformation);
            saveText = _aes.Encrypt(saveText);
            FilePersistentManager.SaveStringToFileInDomain(UserDailyModeDetaKey, saveText, ProjectDomain);
        }

        public void LoadUserMissionModeDetaList()
        {
            var loadText = FilePersistentManager.LoadStringDataWithDomain(UserMissionModeDetaKey, ProjectDomain);
            // With no saved mission data, the player starts with battle 1, stage 1 uncleared. This
            // default stays in memory only until the next save writes it.
            if (loadText == string.Empty)
            {
                UserMissionDataList = new List<UserMissionModeData>();
                var data = new UserMissionModeData
                {
                    BattleId = 1,
                    StageIds = new List<UserStageData>
                    {
                        new UserStageData
                        {
                            IsClear = false,
                            StageId = 1
                        }
                    }
                };

                UserMissionDataList.Add(data);
                return;
            }

            loadText = _aes.Decrypt(loadText);
            var datas = JsonUtility.FromJson<UserMissionModeDatas>(loadText);
            UserMissionDataList = datas.UserMissiondetaList;
        }

        public void SaveUserMissionModeDetaList()
        {
            // Wraps the live list itself rather than a copy, because JsonUtility serializes only
            // objects.
            var sample = new UserMissionModeDatas
            {
                UserMissiondetaList = UserMissionDataList
            };
            var saveText = JsonUtility.ToJson(sample);
            saveText = _aes.Encrypt(saveText);
            FilePersistentManager.SaveStringToFileInDomain(UserMissionModeDetaKey, saveText, ProjectDomain);
        }

        public void LoadUserDailyHighScoreHistory()
        {
            var loadText = FilePersistentManager.LoadStringDataWithDomain(UserDailyHighScoreHistoryKey, ProjectDomain);
            // With no saved scores the list is empty, so GetDailyHiScore returns 0 for every
            // battle.
            if (loadText == string.Empty)
            {
                UserDailyHighScoreHistoryList = new List<UserDailyHighScoreHistory>();
                return;
            }

            loadText = _aes.Decrypt(loadText);
            var highScoreHistores = JsonUtility.FromJson<UserDailyHighScoreHistores>(loadText);
            UserDailyHighScoreHistoryList = highScoreHistores.UserDailyHighScoreList;
        }

        public void SaveUserDailyHighScoreHistory()
        {
            var sample = new UserDailyHighScoreHistores
            {
                UserDailyHighScoreList = UserDailyHighScoreHistoryList
            };
            var saveText = JsonUtility.ToJson(sample);
            saveText = _aes.Encrypt(saveText);

            FilePersistentManager.SaveStringToFileInDomain(UserDailyHighScoreHistoryKey, saveText, ProjectDomain);
        }

        public void LoadUserMissonHistory()
        {
            var loadText = FilePersistentManager.LoadStringDataWithDomain(UserMissonHistoryKey, ProjectDomain);
            if (loadText == string.Empty)
            {
                UserMissonHistoryList = new List<UserMissonHistory>();
                return;
            }

            loadText = _aes.Decrypt(loadText);
            var missonHistores = JsonUtility.FromJson<UserMissonHistores>(loadText);
            UserMissonHistoryList = missonHistores.UserMissonHistoryList;
        }

        public void SaveUserMissonHistory()
        {
            var sample = new UserMissonHistores
            {
                UserMissonHistoryList = UserMissonHistoryList
            };
            var saveText = JsonUtility.ToJson(sample);
            saveText = _aes.Encrypt(saveText);
            FilePersistentManager.SaveStringToFileInDomain(UserMissonHistoryKey, saveText, ProjectDomain);
        }

        public void LoadUserShopHistory()
        {
            // With no saved purchases the history is empty, so every shop id can be bought.
            var loadText = FilePersistentManager.LoadStringDataWithDomain(UserShopHistoryKey, ProjectDomain);
            if (loadText == string.Empty)
            {
                UserShopHistoryList = new List<long>();
                return;
            }

            loadText = _aes.Decrypt(loadText);
            var shopHistores = JsonUtility.FromJson<UserShopHistores>(loadText);
            UserShopHistoryList = shopHistores.IdList;
        }

        public void SaveUserShopHistory()
        {
            var sample = new UserShopHistores
            {
                IdList = UserShopHistoryList
            };
            var saveText = JsonUtility.ToJson(sample);
            saveText = _aes.Encrypt(saveText);

            FilePersistentManager.SaveStringToFileInDomain(UserShopHistoryKey, saveText, ProjectDomain);
        }
    }
}
