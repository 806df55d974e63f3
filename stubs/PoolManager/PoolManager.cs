// Stand-in for PathologicalGames PoolManager: named spawn pools that reuse despawned clones of a
// prefab. A SpawnPool component registers itself under its poolName when it wakes.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    public class SpawnPoolsDict
    {
        readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();
        public SpawnPool this[string name]
        {
            get
            {
                if (pools.TryGetValue(name, out var p) && p != null) return p;
                throw new KeyNotFoundException($"A Pool with the name '{name}' not found.");
            }
        }
        public bool ContainsKey(string name) => pools.TryGetValue(name, out var p) && p != null;
        public bool TryGetValue(string name, out SpawnPool pool) { pool = ContainsKey(name) ? pools[name] : null; return pool != null; }
        public SpawnPool Create(string name)
        {
            var go = new GameObject(name + "Pool");
            var pool = go.AddComponent<SpawnPool>();
            pool.poolName = name;
            Add(pool);
            return pool;
        }
        internal void Add(SpawnPool pool) => pools[pool.poolName] = pool;
        internal void Remove(SpawnPool pool) { if (pools.TryGetValue(pool.poolName, out var p) && p == pool) pools.Remove(pool.poolName); }
    }

    public class SpawnPool : MonoBehaviour
    {
        public string poolName = "";
        readonly List<(Transform prefab, Transform instance)> spawned = new List<(Transform, Transform)>();
        readonly List<(Transform prefab, Transform instance)> despawned = new List<(Transform, Transform)>();

        public Transform group => transform;
        public int Count => spawned.Count;

        void Awake()
        {
            PoolManager.Pools.Add(this);
        }
        void OnDestroy() => PoolManager.Pools.Remove(this);

        public Transform Spawn(Transform prefab) => Spawn(prefab, Vector3.zero, Quaternion.identity, null);
        public Transform Spawn(GameObject prefab) => Spawn(prefab.transform);
        public Transform Spawn(Transform prefab, Transform parent) => Spawn(prefab, Vector3.zero, Quaternion.identity, parent);
        public Transform Spawn(GameObject prefab, Vector3 pos, Quaternion rot) => Spawn(prefab.transform, pos, rot, null);
        public Transform Spawn(GameObject prefab, Vector3 pos, Quaternion rot, Transform parent) => Spawn(prefab.transform, pos, rot, parent);
        public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot) => Spawn(prefab, pos, rot, null);

        /// <summary>Reuses a despawned clone of the prefab, or makes a new one; it wakes active at the place given.</summary>
        public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot, Transform parent)
        {
            despawned.RemoveAll(d => d.instance == null);
            int i = despawned.FindIndex(d => d.prefab == prefab);
            Transform inst;
            if (i >= 0)
            {
                inst = despawned[i].instance;
                despawned.RemoveAt(i);
                inst.SetParent(parent != null ? parent : transform, true);
                inst.position = pos;
                inst.rotation = rot;
                inst.gameObject.SetActive(true);
            }
            else
            {
                var clone = Instantiate(prefab.gameObject, pos, rot, parent != null ? parent : transform);
                clone.name = prefab.name + (spawned.Count + despawned.Count + 1).ToString("000");
                clone.SetActive(true);
                inst = clone.transform;
            }
            spawned.Add((prefab, inst));
            return inst;
        }

        public bool IsSpawned(Transform instance) => spawned.Any(s => s.instance == instance);

        public void Despawn(Transform instance) => Despawn(instance, transform);
        /// <summary>Deactivates the instance and keeps it for reuse under the given parent.</summary>
        public void Despawn(Transform instance, Transform parent)
        {
            int i = spawned.FindIndex(s => s.instance == instance);
            if (i < 0) { Debug.LogWarning($"SpawnPool {poolName}: {instance?.name} wasn't spawned from this pool."); return; }
            var entry = spawned[i];
            spawned.RemoveAt(i);
            instance.gameObject.SetActive(false);
            instance.SetParent(parent != null ? parent : transform, true);
            despawned.Add(entry);
        }
        /// <summary>
        /// The delay is ignored: the instance despawns at once, whereas PoolManager waits the given
        /// seconds before despawning it.
        /// </summary>
        public void Despawn(Transform instance, float seconds) => Despawn(instance);
    }
}
