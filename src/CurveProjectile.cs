/*
 * Moves a thrown projectile along a ballistic arc toward a target collider, then hits or despawns.
 * Initialize starts the Throw coroutine. Throw works out a launch angle and speed that land the
 * projectile just short of the target, then moves it frame by frame under gravity. A trigger hit
 * on the same zombie deals damage, and DespawnSelf spawns the hit effect, plays the hit sound and
 * returns the object to SmartPool.
 */
using UnityEngine;
using System.Collections;

public class CurveProjectile : MonoBehaviour
{
	// SerializeField Variable
	[SerializeField]
	private int damage;
	[SerializeField]
	private float gravity;
	[SerializeField]
	private float defaultAngle;
	[SerializeField]
	private float distanceOffset;
	[SerializeField]
	private GameObject hitVisualEffect;
	
	// Private Variable
	private Collider2D zombieCollider;
	
	//===============================MY_METHOD==================================

	private void Start()
	{
	
	}
	
	public void Initialize(Collider2D targetCollider, float attackRange)
	{
		StartCoroutine(Throw(targetCollider, attackRange));
	}

	private IEnumerator Throw(Collider2D targetCollider, float attackRange)
	{
		zombieCollider = targetCollider;
		Vector3 endPoint = targetCollider.gameObject.transform.position + Vector3.left * distanceOffset;
		Vector3 startPoint = new Vector3(transform.position.x, targetCollider.gameObject.transform.position.y, 0);
		float distance = Vector3.Distance(startPoint, endPoint);
		// A nearer target gets a steeper angle. For example, with defaultAngle 45 and distance at
		// half of attackRange, the angle is 45 + 44 * 0.5 = 67 degrees. At full range the angle
		// stays at defaultAngle.
		float originalAngle = defaultAngle + (89 - defaultAngle) * (1 - distance / attackRange);
		// This is the range formula R = v² sin2θ / g solved for v², so the value is squared speed
		// and is square-rooted below. For example, with distance 4, gravity 10 and 45°, v² = 40
		// and velocityX ≈ 4.47, giving a flight time of about 0.89 s.
		float velocity = distance / (Mathf.Sin(2 * originalAngle * Mathf.Deg2Rad) / gravity);
		float velocityX = Mathf.Sqrt(velocity) * Mathf.Cos(originalAngle * Mathf.Deg2Rad);
		float velocityY = Mathf.Sqrt(velocity) * Mathf.Sin(originalAngle * Mathf.Deg2Rad);
		float time = distance / velocityX;
		float timeLeft = 0;
		// The extra 0.1 s lets the arc carry slightly past the computed landing time before the
		// projectile despawns.
		while(timeLeft < time + 0.1f)
		{
			transform.Translate(velocityX * Time.deltaTime,
				(velocityY - gravity * timeLeft) * Time.deltaTime,
				0);
			timeLeft += Time.deltaTime;
			yield return null;
		}
		DespawnSelf();
	}

	private void LauchDamage(Collider2D collider)
	{
		// Only the collider chosen at launch takes damage. Any other zombie the arc passes through
		// is ignored.
		if(zombieCollider != null && zombieCollider == collider)
		{
			HealthManager zombieHealth = zombieCollider.gameObject.GetComponent<HealthManager>();
			if(zombieHealth != null)
			{
				zombieHealth.TakeDamage(damage);
			}
			DespawnSelf();
		}
	}
	
	private void DespawnSelf()
	{
		SmartPool.Spawn(hitVisualEffect, transform.position, Quaternion.identity);
		AudioManager.Instance.PlayHitSound();
		SmartPool.Despawn(gameObject);
	}
	
	private void OnTriggerEnter2D(Collider2D collider)
	{
		if(collider.tag == TagManager.zombie)
		{
			LauchDamage(collider);
		}
	}
}
