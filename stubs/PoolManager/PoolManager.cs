// Stand-in for the PathologicalGames pool manager: a SpawnPool placed in the scene registers under
// its name and spawns instances of its prefabs, reusing despawned ones.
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
		private readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

		public SpawnPool this[string poolName]
		{
			get { return pools[poolName]; }
		}

		internal void Add(SpawnPool pool)
		{
			pools[pool.poolName] = pool;
		}

		internal void Remove(SpawnPool pool)
		{
			if (pools.TryGetValue(pool.poolName, out SpawnPool current) && current == pool)
			{
				pools.Remove(pool.poolName);
			}
		}
	}

	public class SpawnPool : MonoBehaviour
	{
		public string poolName = "";
		public GameObject[] prefabs;

		private readonly Dictionary<Transform, string> spawned = new Dictionary<Transform, string>();
		private readonly List<Transform> despawned = new List<Transform>();

		private void Awake()
		{
			PoolManager.Pools.Add(this);
		}

		private void OnDestroy()
		{
			PoolManager.Pools.Remove(this);
		}

		public Transform Spawn(string prefabName)
		{
			GameObject prefab = prefabs.First(p => p.name == prefabName);
			return Spawn(prefabName, prefab.transform.position, prefab.transform.rotation);
		}

		public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot)
		{
			return Spawn(prefabName, pos, rot, transform);
		}

		/// <summary>
		/// Reuses a despawned instance of the prefab or makes a new one, places it under the parent,
		/// activates it and sends it OnSpawned.
		/// </summary>
		public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot, Transform parent)
		{
			Transform instance = despawned.FirstOrDefault(t => spawned[t] == prefabName);
			if (instance != null)
			{
				despawned.Remove(instance);
			}
			else
			{
				GameObject prefab = prefabs.First(p => p.name == prefabName);
				instance = ((GameObject)Instantiate(prefab, pos, rot)).transform;
				spawned[instance] = prefabName;
			}
			instance.parent = parent;
			instance.position = pos;
			instance.rotation = rot;
			instance.gameObject.SetActive(true);
			instance.SendMessage("OnSpawned");
			return instance;
		}

		/// <summary>
		/// Deactivates the instance and keeps it for reuse.
		/// </summary>
		public void Despawn(Transform instance)
		{
			instance.gameObject.SetActive(false);
			if (!despawned.Contains(instance))
			{
				despawned.Add(instance);
			}
		}
	}
}
