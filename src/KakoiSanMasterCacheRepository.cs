/*
 * Loads the KakoiSan master JSON once and keeps its rows two ways: an array in file order for
 * filtering by type, and a dictionary keyed by battle id alone for direct lookup.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class KakoiSanMasterCacheRepository : CacheRepositoryBase
{
    private const string MasterFileName = "KakoiSanMasters";
    private KakoiSanMaster[] _cacheAll;
    private Dictionary<string, KakoiSanMaster> cachePK = new Dictionary<string, KakoiSanMaster>();

    private KakoiSanMasterCacheRepository()
    {
        string raw = LoadString(MasterFileName);
        KakoiSanMasters json = JsonUtility.FromJson<KakoiSanMasters>(raw);
        _cacheAll = json.KakoiSanMasterList.ToArray();

        // The key is BattleId as a decimal string, so 5 becomes "5". Each battle may therefore
        // hold only one row, and a second row for the same battle throws during loading.
        cachePK = GenerateCacheByPK(_cacheAll, x => x.BattleId.ToString());
    }

    private static readonly KakoiSanMasterCacheRepository
        Instance = new KakoiSanMasterCacheRepository();

    public static KakoiSanMasterCacheRepository GetInstance()
    {
        return Instance;
    }

    /// <summary>
    /// Throws KeyNotFoundException for an unknown battle.
    /// </summary>
    public KakoiSanMaster FindById(int battleId)
    {
        return cachePK[battleId.ToString()];
    }

    public KakoiSanMaster[] FindByType(KakoiSanType type)
    {
        return _cacheAll.Where(x => x.Type == type).ToArray();
    }
}
