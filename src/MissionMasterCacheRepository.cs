/*
 * Loads mission rows once, when the class is initialized, sorts them by battle, stage and serial,
 * and answers battle-wide or single-stage queries by filtering that sorted array.
 */
using System.Linq;
using UnityEngine;

public class MissionMasterCacheRepository : CacheRepositoryBase
{
    private const string MasterFileName = "MissionMasters";
    private MissionMaster[] _cacheAll;

    /// <summary>
    /// Rows are kept sorted by stage, then serial, so both finds return them in that order.
    /// </summary>
    private MissionMasterCacheRepository()
    {
        string raw = LoadString(MasterFileName);
        MissionMasters json = JsonUtility.FromJson<MissionMasters>(raw);
        // OrderBy and ThenBy are stable sorts, so rows with equal keys keep file order. For
        // example, serials 2 then 1 in the same stage come back as 1, 2.
        _cacheAll = json.MissionMasterList.OrderBy(x => x.BattleId).ThenBy(x => x.StageId).ThenBy(x => x.Serial).ToArray();
    }

    private static readonly MissionMasterCacheRepository
        Instance = new MissionMasterCacheRepository();

    public static MissionMasterCacheRepository GetInstance()
    {
        return Instance;
    }

    public MissionMaster[] FindByBattleId(int battleId)
    {
        // Where keeps the sorted order, so one battle's missions come back grouped by stage.
        return _cacheAll.Where(x => x.BattleId == battleId).ToArray();
    }

    public MissionMaster[] FindById(int battleId, int stageId)
    {
        return _cacheAll.Where(x => x.BattleId == battleId && x.StageId == stageId).ToArray();
    }
}
