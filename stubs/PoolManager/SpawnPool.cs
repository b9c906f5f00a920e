// Stand-in for PoolManager's SpawnPool (PathologicalGames): spawns copies of its prefabs by name,
// reusing despawned ones.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public class SpawnPool : MonoBehaviour
    {
        public string poolName;
        public List<GameObject> prefabs = new List<GameObject>();
        private readonly List<Transform> spawned = new List<Transform>();
        private readonly List<Transform> despawned = new List<Transform>();

        private void Awake()
        {
            PoolManager.Pools[poolName] = this;
        }

        private void OnDestroy()
        {
            PoolManager.Pools.Remove(poolName);
        }

        public Transform Spawn(string prefabName)
        {
            var instance = despawned.Find(t => t.name == prefabName);
            if (instance != null)
            {
                despawned.Remove(instance);
                instance.gameObject.SetActive(true);
            }
            else
            {
                instance = Instantiate(prefabs.Find(p => p.name == prefabName)).transform;
                instance.SetParent(transform);
            }
            spawned.Add(instance);
            return instance;
        }

        public void Despawn(Transform instance)
        {
            spawned.Remove(instance);
            despawned.Add(instance);
            instance.gameObject.SetActive(false);
            instance.SetParent(transform);
        }

        public bool IsSpawned(Transform instance)
        {
            return spawned.Contains(instance);
        }
    }
}
