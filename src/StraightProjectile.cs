/*
 * Projectile that flies right every frame. When it meets a zombie in its row it deals damageTaken
 * and applies its own OnHitEffect if it has one. It then spawns the hit effect, plays a sound and
 * returns to the pool. Reaching LimitZone also returns it.
 */
using UnityEngine;

public class StraightProjectile : MonoBehaviour
{
    private float cellHeight;
    private bool hasOnHitEffect;
    private OnHitEffect onHitEffect;

    [SerializeField]
    private int damageTaken;
    [SerializeField]
    private float movementSpeed;
    [SerializeField]
    private GameObject hitVisualEffect;

    private void Start()
    {
        // Cached once, because Start does not run again when a pooled bullet is reused.
        onHitEffect = GetComponent<OnHitEffect>();
        hasOnHitEffect = onHitEffect != null;
        cellHeight = GameManager.Instance.cellHeight;
    }

    void Update()
    {
        transform.Translate(Vector3.right * movementSpeed * Time.deltaTime);
    }
    void OnTriggerEnter2D(Collider2D collider)
    {
        if(collider.tag == TagManager.zombie && CheckZombiePosition(collider.transform.position))
        {
            HealthManager zombieHealthManager = collider.gameObject.GetComponent<HealthManager>();
            if(zombieHealthManager != null)
            {
                zombieHealthManager.TakeDamage(damageTaken);
            }

            if(hasOnHitEffect)
            {
                Effectable zombieEffectable = collider.gameObject.GetComponent<Effectable>();
                if(zombieEffectable != null)
                {
                    zombieEffectable.ApplyEffect(onHitEffect);
                }
            }

            SmartPool.Spawn(hitVisualEffect, transform.position, Quaternion.identity);
            AudioManager.Instance.PlayHitSound();
            SmartPool.Despawn(this.gameObject);
        }

        if(collider.tag == TagManager.limitZone)
        {
            SmartPool.Despawn(this.gameObject);
        }        
    }

    bool CheckZombiePosition(Vector3 zombiePosition)
    {
        // Row match uses cellHeight. With cellHeight 1 and the bullet at y 0.5, a zombie at y 1.4
        // is hit but one at y 1.6 is not.
        return Mathf.Abs(transform.position.y - zombiePosition.y) < cellHeight;
    }
}
