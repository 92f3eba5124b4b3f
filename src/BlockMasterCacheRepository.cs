/*
 * Loads every block row from the block master JSON into an array once, when the class is
 * initialized, and answers stage queries by filtering that array.
 */
using System.Linq;
using UnityEngine;

public class BlockMasterCacheRepository : CacheRepositoryBase
{
    private const string MasterFileName = "BlockMasters";
    private BlockMaster[] _cacheAll;

    private BlockMasterCacheRepository()
    {
        string raw = LoadString(MasterFileName);
        BlockMasters json = JsonUtility.FromJson<BlockMasters>(raw);
        _cacheAll = json.BlockMasterList.ToArray();
    }

    private static readonly BlockMasterCacheRepository
        Instance = new BlockMasterCacheRepository();

    public static BlockMasterCacheRepository GetInstance()
    {
        return Instance;
    }

    public BlockMaster[] FindByBattleIdAndStageId(int battleId, int stageId)
    {
        // Each call scans every row and returns a new array in file order. A pair with no blocks
        // yields an empty array, not null.
        return _cacheAll.Where(x => x.BattleId == battleId && x.StageId == stageId).ToArray();
    }
}
