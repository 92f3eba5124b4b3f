/*
 * Debug actions on the user data held by ResultManager. Clear deletes the data, and FullOpen
 * resets it with SetUp, then saves a mission list in which every StageClear and Buy battle has all
 * of its stages marked cleared. The other actions return to the title, run the achievement test,
 * or add 10000 Ryo through CalculationRyo.
 */
using System.Linq;
using UnityEngine;

namespace MiviTra
{
    public class DebugController : MonoBehaviour
    {
        public void Clear()
        {
             SingletonMonoBehaviour<ResultManager>.Instance.MiviTraUser.Delete();
        }
        public void FullOpen()
        {
            // SetUp runs first, and the mission list it leaves is then replaced as a whole by the
            // list built below.
            SingletonMonoBehaviour<ResultManager>.Instance.MiviTraUser.SetUp();
            var kakoiSanList =
                SingletonMonoBehaviour<ResultManager>.Instance.MiviTraContext.KakoiSanMasterCacheRepository.FindByType(KakoiSanType.StageClear)
                    .Concat(
                        SingletonMonoBehaviour<ResultManager>.Instance.MiviTraContext.KakoiSanMasterCacheRepository.FindByType(KakoiSanType.Buy));

            var missionDataList = new System.Collections.Generic.List<UserMissionModeData>();

            // Each StageClear battle and then each Buy battle gets one entry, in the order the
            // repository returns them.
            foreach (var kakoiSanMaster in kakoiSanList)
            {
                UserMissionModeData mode = new UserMissionModeData
                {
                    BattleId = kakoiSanMaster.BattleId,
                    StageIds = SingletonMonoBehaviour<ResultManager>.Instance.MiviTraContext.StageMasterCacheRepository.FindByBattleId(kakoiSanMaster.BattleId).OrderBy(x => x.StageId).Select(y =>
                    {
                        UserStageData stageData = new UserStageData();
                        stageData.IsClear = true;
                        stageData.StageId = y.StageId;
                        return stageData;
                    }).ToList()
                };
                missionDataList.Add(mode);
            }
            SingletonMonoBehaviour<ResultManager>.Instance.MiviTraUser.UserMissionDataList = missionDataList;
            SingletonMonoBehaviour<ResultManager>.Instance.MiviTraUser.Save();
        }
        public void Close()
        {
            SingletonMonoBehaviour<GameManager>.Instance.ChangeTask(GameManager.GameStatus.Title);
        }

        public void AchievemetTest()
        {
            SingletonMonoBehaviour<AchievementManager>.Instance.AchievementTest();
        }

        public void RyoPlus()
        {
            SingletonMonoBehaviour<ResultManager>.Instance.MiviTraUser.CalculationRyo(10000);
        }
    }
}
