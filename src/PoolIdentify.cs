/*
 * Carries a public reference to a Pool on its GameObject.
 */
using UnityEngine;

public class PoolIdentify : MonoBehaviour
{
	public Pool pool;
}
