/*
 * Runs a row-bound explosive plant. Its charge coroutine, started on every enable, waits
 * chargeTime and plays the Grow Up animation. It then explodes at once if a same-row zombie is
 * still touching it, and otherwise arms. While armed, any zombie entering its trigger within 0.1
 * units of its y sets it off. Explosion deals 100 damage to each HealthManager in the radius,
 * plays effects and despawns the plant through Dead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Peanut : MonoBehaviour
{
    private bool growUp;
    private bool explosion;
    private int growUpHashId;
    private int numberZombieTrigger;

    private Animator animator;
    private HealthManager healthManager;

    [SerializeField]
    private float chargeTime;

    [SerializeField]
    private float explosionRadius;

    [SerializeField]
    private LayerMask zombieLayer;

    [SerializeField]
    private GameObject explosionFX;

    [SerializeField]
    private AudioClip explosionSFX;

    [SerializeField]
    private Transform explosionOrigin;

    private void OnEnable()
    {
        growUp = false;
        explosion = false;
        numberZombieTrigger = 0;
        StartCoroutine(Charge());
    }

    private void Start()
    {
        // Assigned in Start but first used after the charge wait. The coroutine begins in OnEnable
        // before Start, but Start has run by the time the wait ends.
        animator = GetComponent<Animator>();
        healthManager = GetComponent<HealthManager>();
        if (healthManager != null)
        {
            healthManager.actionDead = Dead;
        }
        growUpHashId = Animator.StringToHash(AnimatorHashString.growUp);
    }

    private void Dead()
    {
        // Cancelling the charge here keeps a plant killed by zombies from exploding once it is
        // back in the pool.
        StopAllCoroutines();
        GameManager.Instance.PlantDestroy(transform.position);
        SmartPool.Despawn(gameObject);
    }

    private void Explosion()
    {
        Collider2D[] nearbyZombies = Physics2D.OverlapCircleAll(explosionOrigin.position, explosionRadius, zombieLayer);
        for (int i = 0; i < nearbyZombies.Length; i++)
        {
            HealthManager zombieHealth = nearbyZombies[i].gameObject.GetComponent<HealthManager>();
            if (zombieHealth != null)
            {
                zombieHealth.TakeDamage(100);
            }
        }
        SmartPool.Spawn(explosionFX, transform.position, Quaternion.identity);
        AudioManager.Instance.PlaySoundEffect(explosionSFX);
        Dead();
    }

    IEnumerator Charge()
    {
        yield return new WaitForSeconds(chargeTime);
        animator.SetTrigger(growUpHashId);
        if (!explosion)
        {
            growUp = true;
        }
        else
        {   
            Explosion();
        }
    }

    private void OnTriggerExit2D(Collider2D collider)
    {
        if (collider.tag == TagManager.zombie)
        {
            // The y check keeps zombies in other rows from counting.
            if (Mathf.Abs(collider.transform.position.y - transform.position.y) < 0.1f)
            {
                if (explosion)
                {
                    // Each same-row exit undoes one entry. When none remain, the pending explosion
                    // is cancelled and the plant simply arms when charged.
                    numberZombieTrigger--;
                    if (numberZombieTrigger == 0)
                    {
                        explosion = false;
                    }
                }
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag == TagManager.zombie)
        {
            if (Mathf.Abs(collider.transform.position.y - transform.position.y) < 0.1f)
            {
                if (!growUp)
                {
                    explosion = true;
                    numberZombieTrigger++;
                }
                else
                {
                    Explosion();
                }
            }
        }
    }
}
