/*
 * Loads every KakoMaster row from its master JSON into an array once, when the class is
 * initialized, and filters that array by battle and stage.
 */
using System.Linq;
using UnityEngine;

public class KakoMasterCacheRepository : CacheRepositoryBase
{
    private const string MasterFileName = "KakoMasters";
    private KakoMaster[] _cacheAll;

    private KakoMasterCacheRepository()
    {
        string raw = LoadString(MasterFileName);
        KakoMasters json = JsonUtility.FromJson<KakoMasters>(raw);
        _cacheAll = json.KakoMasterList.ToArray();
    }

    private static readonly KakoMasterCacheRepository
        Instance = new KakoMasterCacheRepository();

    public static KakoMasterCacheRepository GetInstance()
    {
        return Instance;
    }

    public KakoMaster[] FindByBattleIdAndStageId(int battleId, int stageId)
    {
        // Each call scans all rows and returns a new array in file order, which is empty when
        // nothing matches.
        return _cacheAll.Where(x => x.BattleId == battleId && x.StageId == stageId).ToArray();
    }
}
