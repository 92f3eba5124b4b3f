/*
 * Loads the TipsMasters file once into an array and a dictionary keyed by battle and stage ids;
 * only the dictionary is read by the lookup.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class TipsMasterCacheRepository : CacheRepositoryBase {
    private const string MasterFileName = "TipsMasters";
    private TipsMaster[] _cacheAll;
    private Dictionary<string, TipsMaster> cachePK = new Dictionary<string, TipsMaster>();

    private TipsMasterCacheRepository() {
        string raw = LoadString(MasterFileName);
        TipsMasters json = JsonUtility.FromJson<TipsMasters>(raw);
        _cacheAll = json.TipsMasterList.ToArray();

        cachePK = GenerateCacheByPK(_cacheAll, x=> GenKey(x.BattleId, x.StageId));
    }

    private static readonly TipsMasterCacheRepository
     Instance = new TipsMasterCacheRepository();

    public static TipsMasterCacheRepository GetInstance() {
        return Instance;
    }

    public TipsMaster FindById(int battleId, int stageId) {
        string key = GenKey(battleId, stageId);
        // A pair with no tip returns null rather than throwing, so callers must check for null.
        return cachePK.ContainsKey(key) ? cachePK[key] : null;
    }
}
