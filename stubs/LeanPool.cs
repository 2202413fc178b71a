// Stand-in for Lean Pool (Lean.LeanPool): despawned clones wait in their prefab's pool and are reused.
using System.Collections.Generic;
using UnityEngine;

namespace Lean
{
	public static class LeanPool
	{
		static readonly Dictionary<GameObject, Stack<GameObject>> pools = new Dictionary<GameObject, Stack<GameObject>>();
		static readonly Dictionary<GameObject, GameObject> prefabOf = new Dictionary<GameObject, GameObject>();

		static LeanPool()
		{
			EngineLoop.OnReset += () => { pools.Clear(); prefabOf.Clear(); };
		}

		public static GameObject Spawn(GameObject prefab)
		{
			if (prefab == null) return null;
			return Spawn(prefab, prefab.transform.localPosition, Quaternion.identity, null);
		}

		public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation, Transform parent = null)
		{
			if (prefab == null) return null;
			Stack<GameObject> pool;
			if (!pools.TryGetValue(prefab, out pool)) pools[prefab] = pool = new Stack<GameObject>();
			GameObject clone = null;
			while (pool.Count > 0 && !clone) clone = pool.Pop();
			if (!clone)
			{
				clone = Object.Instantiate(prefab);
				prefabOf[clone] = prefab;
			}
			clone.transform.parent = parent;
			clone.transform.localPosition = position;
			clone.transform.localRotation = rotation;
			clone.SetActive(true);
			return clone;
		}

		public static void Despawn(GameObject clone, float delay = 0f)
		{
			if (delay > 0f) { EngineLoop.Schedule(delay, () => Despawn(clone)); return; }
			if (!clone || !clone.activeSelf) return;
			GameObject prefab;
			if (!prefabOf.TryGetValue(clone, out prefab)) { Object.Destroy(clone); return; }
			clone.SetActive(false);
			pools[prefab].Push(clone);
		}
	}
}
