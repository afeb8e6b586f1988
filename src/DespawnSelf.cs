/*
 * Returns this object to SmartPool when its private Despawn method is invoked.
 */
using UnityEngine;

public class DespawnSelf : MonoBehaviour
{
	private void Despawn()
	{
		SmartPool.Despawn(gameObject);
	}
}
