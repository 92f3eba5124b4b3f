/*
 * Loads the ball master JSON once, when the class is first initialized, and serves one row per
 * battle and stage pair from a dictionary built from it.
 */
using System.Collections.Generic;
using UnityEngine;

public class BallMasterCacheRepository : CacheRepositoryBase
{
    private const string MasterFileName = "BallMasters";
    private Dictionary<string, BallMaster> cachePK = new Dictionary<string, BallMaster>();

    private BallMasterCacheRepository()
    {
        string raw = LoadString(MasterFileName);
        BallMasters json = JsonUtility.FromJson<BallMasters>(raw);

        // Keys join the two ids with an underscore, so battle 2, stage 3 becomes "2_3". A repeated
        // pair throws here, so the instance is never created.
        cachePK = GenerateCacheByPK(json.BallMasterList, x => GenKey(x.BattleId, x.StageId));
    }

    private static readonly BallMasterCacheRepository
        Instance = new BallMasterCacheRepository();

    public static BallMasterCacheRepository GetInstance()
    {
        return Instance;
    }

    /// <summary>
    /// One ball per stage; throws KeyNotFoundException for an unknown battle and stage pair.
    /// </summary>
    public BallMaster FindById(int battleId, int stageId)
    {
        return cachePK[GenKey(battleId, stageId)];
    }
}
