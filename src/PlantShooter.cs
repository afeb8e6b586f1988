/*
 * Makes a plant shoot along its row. While idle, Update raycasts right for a zombie. The Attack
 * coroutine then fires the Attack animation trigger every attackSpeed seconds until the ray finds
 * nothing. The spawn methods create either a curve projectile aimed at the last zombie found or a
 * straight one with an optional muzzle effect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlantShooter : MonoBehaviour
{
    private bool isAttack = false;

    private int attackHashId;

    [SerializeField]
    private float attackSpeed;

    [SerializeField]
    private float attackRange;

    [SerializeField]
    private GameObject shootFX;

    [SerializeField]
    private GameObject projectile;

    [SerializeField]
    private LayerMask zombieLayer;

    [SerializeField]
    private Transform raycastOrigin;

    [SerializeField]
    private Transform projectilePosition;

    private RaycastHit2D hit;

    private Animator animator;
    private Collider2D zombieCollider;
    private HealthManager healthManager;

    private void Start()
    {
        animator = GetComponent<Animator>();
        healthManager = GetComponent<HealthManager>();
        healthManager.actionDead = Dead;
        attackHashId = Animator.StringToHash(AnimatorHashString.attack);
    }

    private void OnEnable()
    {
        // Disabling stops coroutines, so the flag is cleared here or a reused plant could stay
        // stuck in attack mode.
        isAttack = false;
    }

    private void Update()
    {
        if (!isAttack)
        {
            zombieCollider = FindZombie();
            if (zombieCollider != null)
            {
                StartCoroutine(Attack());
            }
        }
    }

    private void Dead()
    {
        GameManager.Instance.PlantDestroy(transform.position);
        SmartPool.Despawn(gameObject);
    }

    IEnumerator Attack()
    {
        // Set before the first yield so Update does not start a second attack coroutine during the
        // wait.
        isAttack = true;
        yield return new WaitForSeconds(1);
        while (isAttack)
        {
            zombieCollider = FindZombie();
            if (zombieCollider != null)
            {
                animator.SetTrigger(attackHashId);
                yield return new WaitForSeconds(attackSpeed);    
            }
            else
            {
                // Ending the loop hands scanning back to Update.
                isAttack = false;
            }
        }
    }

    private void SpawnCurveProjectile()
    {
        GameObject bullet = SmartPool.Spawn(projectile, projectilePosition.position, Quaternion.identity);
        // Uses the collider from the latest scan, which Attack refreshes every cycle.
        bullet.GetComponent<CurveProjectile>().Initialize(zombieCollider, attackRange);
    }

    private void SpawnStraightProjectile()
    {
        if (shootFX != null)
        {
            SmartPool.Spawn(shootFX, projectilePosition.position, Quaternion.identity);
        }
        SmartPool.Spawn(projectile, projectilePosition.position, Quaternion.identity);
    }

    private Collider2D FindZombie()
    {
        // Only colliders on zombieLayer within attackRange to the right count, and the nearest one
        // is returned.
        hit = Physics2D.Raycast(raycastOrigin.position, Vector2.right, attackRange, zombieLayer);
        return hit.collider;
    }
}
