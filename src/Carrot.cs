/*
 * Gives a pooled plant three lives by taking over its HealthManager death callback. The first two
 * deaths play a damage animation and refill health. The third death tells GameManager to free the
 * grid cell and returns the object to SmartPool.
 */
using UnityEngine;

public class Carrot : MonoBehaviour
{
	#region MY_VARIABLE

	// Private Variable
	private bool halfDamage;
	private bool quarterDamage;
	private int halfDamageHashId;
	private int quarterDamageHashId;
	private Animator animator;
	private HealthManager healthManager;
	#endregion

	#region MY_METHOD

	/// <summary>
	/// The flags are reset on every enable, so an object reused from the pool starts again with all
	/// three lives.
	/// </summary>
	private void OnEnable()
	{
		halfDamage = false;
		quarterDamage = false;
	}
	
	private void Start()
	{
		animator = GetComponent<Animator>();
		healthManager = GetComponent<HealthManager>();
		if(healthManager != null)
		{
			healthManager.actionDead = Dead;
		}
		halfDamageHashId = Animator.StringToHash(AnimatorHashString.halfDamage);
		quarterDamageHashId = Animator.StringToHash(AnimatorHashString.quarterDamage);
	}

	/// <summary>
	/// Order of calls: first death sets quarterDamage, second sets halfDamage, third removes the
	/// plant. Refilling CurrentHealth to MaxHealth is what lets the carrot keep taking hits.
	/// </summary>
	private void Dead()
	{
		if(!quarterDamage)
		{
			quarterDamage = true;
			animator.SetTrigger(quarterDamageHashId);
			healthManager.CurrentHealth = healthManager.MaxHealth;
		}
		else if(!halfDamage)
		{
			halfDamage = true;
			animator.SetTrigger(halfDamageHashId);
			healthManager.CurrentHealth = healthManager.MaxHealth;
		}
		else
		{
			GameManager.Instance.PlantDestroy(transform.position);
			SmartPool.Despawn(gameObject);
		}
	}

	#endregion
}
