/*
 * Passes on-hit effects to whichever of Movement, HealthManager and ZombieController are on this
 * object.
 */
using UnityEngine;

public class Effectable : MonoBehaviour 
{
	// Private Variable
	private Movement movement;
	private HealthManager healthManager;
	private ZombieController zombieController;
	
	//===============================MY_METHOD==================================

	private void Start()
	{
		movement = GetComponent<Movement>();
		healthManager = GetComponent<HealthManager>();
		zombieController = GetComponent<ZombieController>();
	}
	
	/// <summary>
	/// Each effect is applied on its own, so one hit can stun, knock back, slow and burn at once.
	/// An effect is skipped when its component is missing.
	/// </summary>
	public void ApplyEffect(OnHitEffect onHitEffect)
	{
		if(zombieController != null && onHitEffect.isStuning)
		{
			zombieController.Stun(onHitEffect.stunDuration);
		}
		
		if(zombieController != null && onHitEffect.isKnockBack)
		{
			zombieController.KnockBack(onHitEffect.knockBackForce);
		}
		
		if(movement != null && onHitEffect.isSlowing)
		{
			movement.Slow(onHitEffect.reducedPercent, onHitEffect.slowDuration);
		}
		
		if(healthManager != null && onHitEffect.isBurning)
		{
			healthManager.Burn(onHitEffect.damagePerSecond, onHitEffect.burnDuration);
		}
	}
}
