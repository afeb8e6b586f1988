/*
 * Spawns the fire effect prefab through SmartPool at the configured transform when Effect is
 * invoked.
 */
using UnityEngine;

public class Dragon : MonoBehaviour
{
	#region MY_VARIABLE

	// SerializeField Variable
	[SerializeField]
	private GameObject fireFX;
	[SerializeField] 
	private Transform spawnFXPosition;
	#endregion

	#region MY_METHOD

	private void Effect()
	{
		SmartPool.Spawn(fireFX, spawnFXPosition.position, Quaternion.identity);
	}

	#endregion

}
