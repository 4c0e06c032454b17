// Stand-in for the PathologicalGames PoolManager plug-in: named spawn pools that clone prefabs from Resources and reuse despawned instances.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    // Pool registry; reading an unknown name creates that pool on first use.
    public class SpawnPoolsDict
    {
        private readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

        public SpawnPool this[string key]
        {
            get
            {
                SpawnPool pool;
                if (!pools.TryGetValue(key, out pool))
                {
                    pool = new SpawnPool(key);
                    pools[key] = pool;
                }
                return pool;
            }
            set { pools[key] = value; }
        }
    }

    public class SpawnPool
    {
        public readonly string poolName;
        private readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
        private readonly Dictionary<string, List<Transform>> despawned = new Dictionary<string, List<Transform>>();
        private readonly Dictionary<Transform, string> spawnedNames =
            new Dictionary<Transform, string>(ReferenceEqualityComparer.Instance);

        public SpawnPool(string poolName)
        {
            this.poolName = poolName;
        }

        // Returns an active instance named after the prefab: a despawned one if any is left, else a
        // clone of Resources "<pool name>/<prefab>" (or "<prefab>"), else a new empty GameObject.
        public Transform Spawn(string prefabName)
        {
            List<Transform> free;
            if (despawned.TryGetValue(prefabName, out free))
            {
                while (free.Count > 0)
                {
                    Transform t = free[free.Count - 1];
                    free.RemoveAt(free.Count - 1);
                    if (t == null) continue;   // destroyed while waiting
                    t.gameObject.SetActive(true);
                    spawnedNames[t] = prefabName;
                    return t;
                }
            }

            GameObject go = null;
            Object prefab = LoadPrefab(prefabName);
            if (prefab != null)
            {
                Object clone = Object.Instantiate(prefab);
                go = clone as GameObject;
                if (go == null && clone is Component) go = ((Component)clone).gameObject;
            }
            if (go == null) go = new GameObject(prefabName);
            go.name = prefabName;
            go.SetActive(true);
            if (spawnedNames.Count >= 256) ForgetDestroyed();
            spawnedNames[go.transform] = prefabName;
            return go.transform;
        }

        // Deactivates the instance and keeps it for the next Spawn of the same name.
        public void Despawn(Transform instance)
        {
            if (instance == null) return;
            string name;
            if (!spawnedNames.TryGetValue(instance, out name)) name = instance.name;
            spawnedNames.Remove(instance);
            instance.gameObject.SetActive(false);
            List<Transform> free;
            if (!despawned.TryGetValue(name, out free))
            {
                free = new List<Transform>();
                despawned[name] = free;
            }
            if (!free.Contains(instance)) free.Add(instance);
        }

        // Drops instances the game destroyed instead of despawning.
        private void ForgetDestroyed()
        {
            List<Transform> gone = new List<Transform>();
            foreach (Transform t in spawnedNames.Keys) if (t == null) gone.Add(t);
            foreach (Transform t in gone) spawnedNames.Remove(t);
        }

        private Object LoadPrefab(string prefabName)
        {
            Object prefab;
            if (prefabs.TryGetValue(prefabName, out prefab) && prefab != null) return prefab;
            prefab = Resources.Load(poolName + "/" + prefabName);   // e.g. "ParticlePool/baozha"
            if (prefab == null) prefab = Resources.Load(prefabName);
            if (prefab != null) prefabs[prefabName] = prefab;
            return prefab;
        }
    }
}
