using System;
using System.Collections.Generic;
using System.Linq;

namespace MiviTra
{
    /// <summary>
    /// Judges a stage's missions and builds their view models from the masters and the saved
    /// history.
    /// </summary>
    public static class MissionManager
    {
        /// <summary>
        /// One history entry per mission of the round's stage, cleared or not by this round alone.
        /// </summary>
        public static List<UserMissonHistory> Evaluate(UserMission userMission)
        {
            return MissionMasterCacheRepository.GetInstance().FindById(userMission.BattleId, userMission.StageId)
                .Select(x => new UserMissonHistory
                {
                    BattleId = x.BattleId,
                    StageId = x.StageId,
                    Serial = x.Serial,
                    IsClear = IsClear(x, userMission)
                }).ToList();
        }

        private static bool IsClear(MissionMaster mission, UserMission userMission)
        {
            switch (mission.Type)
            {
                case MissionType.IsClear:
                    return userMission.IsClear;
                case MissionType.Combo:
                    return userMission.ComboMax >= mission.Value;
                case MissionType.Time:
                    return userMission.IsClear && userMission.UserTime <= mission.Value;
                case MissionType.RingOut:
                    // IsRingOut is true when the ball never left the field.
                    return userMission.IsClear && userMission.IsRingOut;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// The stage's missions, cleared when the saved history says so.
        /// </summary>
        public static MissionViewModel[] GetViewModels(int battleId, int stageId)
        {
            return MissionMasterCacheRepository.GetInstance().FindById(battleId, stageId)
                .Select(x => CreateViewModel(x, IsClearBefore(x), false)).ToArray();
        }

        /// <summary>
        /// Must run before the result is merged into the history: IsNew marks the missions
        /// cleared by this round and not before.
        /// </summary>
        public static MissionViewModel[] GetViewModels(MissionModeResult result)
        {
            return MissionMasterCacheRepository.GetInstance().FindById(result.BattleId, result.StageId)
                .Select(x =>
                {
                    var now = result.Mission.Any(y => y.Serial == x.Serial && y.IsClear);
                    var before = IsClearBefore(x);
                    return CreateViewModel(x, now || before, now && !before);
                }).ToArray();
        }

        private static bool IsClearBefore(MissionMaster mission)
        {
            return SingletonMonoBehaviour<ResultManager>.Instance.MiviTraUser.UserMissonHistoryList.Any(x =>
                x.BattleId == mission.BattleId && x.StageId == mission.StageId && x.Serial == mission.Serial &&
                x.IsClear);
        }

        private static MissionViewModel CreateViewModel(MissionMaster mission, bool isClear, bool isNew)
        {
            return new MissionViewModel
            {
                BattleId = mission.BattleId,
                StageId = mission.StageId,
                Serial = mission.Serial,
                Type = MissionViewModel.MissionType.Missoin,
                Desc = mission.Desc,
                IsClear = isClear,
                IsNew = isNew
            };
        }
    }
}
