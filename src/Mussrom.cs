/*
 * Acts as a one-shot mine plant. OnEnable starts a charge timer, and zombies in the same row (y
 * within 0.1) that touch it before it is armed are counted. When the timer ends it explodes if a
 * counted zombie is still touching, and otherwise it arms so the next same-row zombie sets it off.
 * An explosion deals 100 damage to every zombie HealthManager in explosionRadius, spawns effects
 * and runs Dead, which reports the tile to GameManager and returns the plant to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Mussrom : MonoBehaviour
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
        // Resets arming state for pooled reuse and restarts the charge each time the plant is
        // placed.
        growUp = false;
        explosion = false;
        numberZombieTrigger = 0;
        StartCoroutine(Charge());
    }

    private void Start()
    {
        animator = GetComponent<Animator>();
        healthManager = GetComponent<HealthManager>();
        if (healthManager != null)
        {
            // Death by damage also goes through Dead, so the tile is freed either way.
            healthManager.actionDead = Dead;
        }
        growUpHashId = Animator.StringToHash(AnimatorHashString.growUp);
    }

    private void Dead()
    {
        // Stops the charge coroutine so it cannot fire after the plant is despawned.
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
            if (Mathf.Abs(collider.transform.position.y - transform.position.y) < 0.1f)
            {
                if (explosion)
                {
                    // Counting entries and exits lets the plant explode at charge time only if a
                    // zombie is still on it: two enter, one leaves, the count is 1, and it
                    // explodes.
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
