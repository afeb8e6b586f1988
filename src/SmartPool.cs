/*
 * Static entry to the pools, one Pool per prefab. Spawn hands out a free copy of the prefab moved
 * to the given place and turned on; Despawn turns a copy off and gives it back to its pool.
 */
using System.Collections.Generic;
using UnityEngine;

public class SmartPool
{
	private static Dictionary<GameObject, Pool> pools = new Dictionary<GameObject, Pool>();

	public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation)
	{
		Pool pool;
		if(!pools.TryGetValue(prefab, out pool))
		{
			pool = new Pool(prefab);
			pools.Add(prefab, pool);
		}
		return pool.Spawn(position, rotation);
	}

	public static void Despawn(GameObject obj)
	{
		obj.GetComponent<PoolIdentify>().pool.Despawn(obj);
	}
}
