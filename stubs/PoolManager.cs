// Stand-in for PoolManager (PathologicalGames): a small working replacement written from the game's calls; not the library.
// Pools are plain objects made on first use; timed despawns count scaled game time on Engine.BeforeUpdate.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    public sealed class SpawnPoolsDict
    {
        private readonly Dictionary<string, SpawnPool> _pools = new Dictionary<string, SpawnPool>();

        /// <summary>The pool of that name, created on first access.</summary>
        public SpawnPool this[string poolName]
        {
            get
            {
                if (!_pools.TryGetValue(poolName, out var pool))
                {
                    pool = new SpawnPool();
                    _pools.Add(poolName, pool);
                }
                return pool;
            }
        }
    }

    public sealed class SpawnPool
    {
        private sealed class PendingDespawn
        {
            public Transform Instance;
            public float Remaining;
        }

        // Every live instance this pool made, with its prefab; destroyed ones (a scene change) are skipped.
        private readonly Dictionary<Transform, GameObject> _prefabOf = new Dictionary<Transform, GameObject>();
        private readonly List<Transform> _despawned = new List<Transform>();
        private readonly List<PendingDespawn> _pending = new List<PendingDespawn>();

        internal SpawnPool()
        {
            Engine.BeforeUpdate += Tick;
        }

        /// <summary>
        /// Reuses a despawned instance of prefab (placed, activated, sent OnSpawned) or
        /// instantiates a new one.
        /// </summary>
        public Transform Spawn(GameObject prefab, Vector3 pos, Quaternion rot)
        {
            _despawned.RemoveAll(t => t == null);
            var instance = _despawned.Find(t => _prefabOf[t] == prefab);
            if (instance != null)
            {
                _despawned.Remove(instance);
                instance.position = pos;
                instance.rotation = rot;
                instance.gameObject.SetActive(true);
                instance.gameObject.SendMessage("OnSpawned");
                return instance;
            }
            instance = Object.Instantiate(prefab, pos, rot).transform;
            _prefabOf[instance] = prefab;
            return instance;
        }

        /// <summary>
        /// After that much game time, deactivates the instance and keeps it for reuse. The wait is
        /// dropped if the instance is deactivated or destroyed meanwhile.
        /// </summary>
        public void Despawn(Transform instance, float seconds)
        {
            _pending.Add(new PendingDespawn { Instance = instance, Remaining = seconds });
        }

        private void Tick()
        {
            foreach (var pending in _pending.ToArray())
            {
                var instance = pending.Instance;
                if (instance == null || !instance.gameObject.activeInHierarchy)
                {
                    _pending.Remove(pending);
                    continue;
                }
                pending.Remaining -= Time.deltaTime;
                if (pending.Remaining > 0f)
                {
                    continue;
                }
                _pending.Remove(pending);
                instance.gameObject.SetActive(false);
                if (_prefabOf.ContainsKey(instance))
                {
                    _despawned.Add(instance);
                }
            }
            foreach (var destroyed in new List<Transform>(_prefabOf.Keys).FindAll(t => t == null))
            {
                _prefabOf.Remove(destroyed);
            }
        }
    }
}
