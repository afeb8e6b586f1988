/*
 * The free copies of one prefab. A new copy is made with Instantiate and marked with PoolIdentify,
 * so that Despawn finds its way back here.
 */
using System.Collections.Generic;
using UnityEngine;

public class Pool
{
	private GameObject prefab;
	private Stack<GameObject> freeObjects = new Stack<GameObject>();

	public Pool(GameObject prefab)
	{
		this.prefab = prefab;
	}

	public GameObject Spawn(Vector3 position, Quaternion rotation)
	{
		GameObject obj = null;
		// Copies destroyed with their scene compare equal to null and are skipped.
		while(obj == null && freeObjects.Count > 0)
		{
			obj = freeObjects.Pop();
		}
		if(obj == null)
		{
			obj = Object.Instantiate(prefab, position, rotation);
			obj.AddComponent<PoolIdentify>().pool = this;
		}
		obj.transform.position = position;
		obj.SetActive(true);
		return obj;
	}

	public void Despawn(GameObject obj)
	{
		obj.SetActive(false);
		freeObjects.Push(obj);
	}
}
