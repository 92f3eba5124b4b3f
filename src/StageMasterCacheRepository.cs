/*
 * Loads the StageMasters file once into an array and a dictionary keyed by battle and stage ids,
 * and serves lookups from them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class StageMasterCacheRepository : CacheRepositoryBase {
    private const string MasterFileName = "StageMasters";
    private StageMaster[] _cacheAll;
    private Dictionary<string, StageMaster> cachePK = new Dictionary<string, StageMaster>();

    private StageMasterCacheRepository() {
        string raw = LoadString(MasterFileName);
        StageMasters json = JsonUtility.FromJson<StageMasters>(raw);
        _cacheAll = json.StageMasterList.ToArray();

        // Replaces the empty dictionary from the field initializer with one built from every
        // loaded entry.
        cachePK = GenerateCacheByPK(_cacheAll, x => GenKey(x.BattleId, x.StageId));
    }

    private static readonly StageMasterCacheRepository
        Instance = new StageMasterCacheRepository();

    public static StageMasterCacheRepository GetInstance() {
        return Instance;
    }

    public StageMaster FindById(int battleId, int stageId) {
        // A pair with no entry makes the dictionary indexer throw KeyNotFoundException.
        return cachePK[GenKey(battleId, stageId)];
    }

    public List<StageMaster> FindByBattleId(int battleId) {
        // Returns a new list in file order, empty when the battle has no stages.
        return _cacheAll.Where(x => x.BattleId == battleId).ToList();
    }
}
