/*
 * Moves a pooled flying zombie left at a fixed speed until it dies or reaches the brain.
 */
using UnityEngine;

public class FlyZombie : MonoBehaviour
{
	#region MY_VARIABLE
	
	// Private Variable
	private bool isAlive;
	private Animator animator;
	private HealthManager healthManager;
	private BoxCollider2D zombieCollider;
	
	// SerializeField Variable
	[SerializeField]
	private float movementSpeed;
	#endregion
	
	#region MY_METHOD
	
	/// <summary>
	/// Registering Dead as the death callback here routes this HealthManager's death into the
	/// zombie's own handling.
	/// </summary>
	private void Awake()
	{
		animator = GetComponent<Animator>();
		healthManager = GetComponent<HealthManager>();
		zombieCollider = GetComponent<BoxCollider2D>();
		healthManager.actionDead = Dead;
	}
	
	/// <summary>
	/// Re-enabling the collider and the alive flag is needed because Dead turns both off before the
	/// object goes back to the pool.
	/// </summary>
	private void OnEnable()
	{
		isAlive = true;
		zombieCollider.enabled = true;
	}
	
	private void Update()
	{
		if(isAlive)
		{
			transform.Translate(Vector2.left * movementSpeed * Time.deltaTime);
		}
	}
	
	private void OnTriggerEnter2D(Collider2D collider)
	{
		if(collider.tag == TagManager.brain)
		{
			GameManager.Instance.Loser();
		}
	}
	
	private void Dead()
	{
		isAlive = false;
		zombieCollider.enabled = false;
		animator.SetTrigger(AnimatorHashString.death);
	}
	
	/// <summary>
	/// Tells ObjectSpawn that a zombie has died before despawning, so the spawner's count stays in
	/// step.
	/// </summary>
	private void DespawnSelf()
	{
		ObjectSpawn.Instance.ZombieDeath();
		SmartPool.Despawn(gameObject);
	}
	#endregion
}
