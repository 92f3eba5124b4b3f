/*
 * Reads the ShopItemMasters JSON once into an array of all rows and a lookup keyed by Id as text;
 * FindById reads the lookup, and FindByType filters the array.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ShopItemMasterCacheRepository : CacheRepositoryBase
{
    private const string MasterFileName = "ShopItemMasters";
    private ShopItemMaster[] _cacheAll;
    private Dictionary<string, ShopItemMaster> cachePK = new Dictionary<string, ShopItemMaster>();

    private ShopItemMasterCacheRepository()
    {
        string raw = LoadString(MasterFileName);
        ShopItemMasters json = JsonUtility.FromJson<ShopItemMasters>(raw);
        _cacheAll = json.ShopItemMasterList.ToArray();

        cachePK = GenerateCacheByPK(_cacheAll, x => x.Id.ToString());
    }

    /// <summary>
    /// Built on the class's first use; a load or parse error at that point surfaces as a
    /// TypeInitializationException.
    /// </summary>
    private static readonly ShopItemMasterCacheRepository
        Instance = new ShopItemMasterCacheRepository();

    public static ShopItemMasterCacheRepository GetInstance()
    {
        return Instance;
    }

    /// <summary>
    /// Throws KeyNotFoundException for an unknown id.
    /// </summary>
    public ShopItemMaster FindById(int id)
    {
        return cachePK[id.ToString()];
    }

    public ShopItemMaster[] FindByType(ShopItemType type)
    {
        // OrderBy is stable, so items that share a DisplayOrder keep their file order.
        return _cacheAll.Where(x => x.Type == type).OrderBy(x => x.DisplayOrder).ToArray();
    }
}
