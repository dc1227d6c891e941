// A small working replacement of the QuickPool object pool (QuickPool): Spawn reuses an inactive
// clone of the prefab or instantiates one; Despawn deactivates it.
using System.Collections.Generic;
using UnityEngine;

namespace QuickPool
{
	public static class PoolsManager
	{
		static readonly Dictionary<GameObject, List<GameObject>> pools = new Dictionary<GameObject, List<GameObject>>();

		public static GameObject Spawn(this GameObject prefab, Vector3 position, Quaternion rotation)
		{
			if (!pools.TryGetValue(prefab, out var pool)) pools[prefab] = pool = new List<GameObject>();
			pool.RemoveAll(g => !g);
			var go = pool.Find(g => !g.activeSelf);
			if (go == null)
			{
				go = Object.Instantiate(prefab, position, rotation);
				pool.Add(go);
			}
			else
			{
				go.transform.position = position;
				go.SetActive(true);
			}
			return go;
		}

		public static void Despawn(GameObject go) => go.SetActive(false);
	}

	public static class PoolExtensions
	{
		public static void Despawn(this GameObject go) => PoolsManager.Despawn(go);
	}
}
