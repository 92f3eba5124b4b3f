using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Shared helpers of the master repositories; each master is a JSON text asset under
/// Resources/Masters.
/// </summary>
public abstract class CacheRepositoryBase
{
    protected static string LoadString(string name)
    {
        return Resources.Load<TextAsset>("Masters/" + name).text;
    }

    protected static string GenKey(int battleId, int stageId)
    {
        return battleId + "_" + stageId;
    }

    /// <summary>
    /// Throws ArgumentException when two rows share a key.
    /// </summary>
    protected static Dictionary<string, T> GenerateCacheByPK<T>(IEnumerable<T> rows, Func<T, string> keyOf)
    {
        return rows.ToDictionary(keyOf);
    }
}
