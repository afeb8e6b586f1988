/*
 * Plant that watches to its right on zombieFlyLayer. Update raycasts only while it is idle, and a
 * hit starts the Attack animation. LauchAttack then deals 1 damage to the zombie that was found
 * and reopens the search.
 */
using UnityEngine;

public class Scarecrow : MonoBehaviour
{
    private bool isAttack;
    private int attackHashId;
    private RaycastHit2D hit;
    private Animator animator;
    private Collider2D zombieCollider;

    [SerializeField]
    private float attackRange;
    [SerializeField]
    private Transform raycastOrigin;
    [SerializeField]
    private LayerMask zombieFlyLayer;
    private HealthManager healthManager;

    private void Start()
    {
        animator = GetComponent<Animator>();
        healthManager = GetComponent<HealthManager>();
        healthManager.actionDead = Dead;
        // Hashed once so that SetTrigger skips the string lookup on every attack.
        attackHashId = Animator.StringToHash(AnimatorHashString.attack);
    }

    private void OnEnable()
    {
        // Reset on every enable, because pooled objects keep their field values between uses.
        isAttack = false;
    }

    void Update()
    {
        if(!isAttack)
        {
            zombieCollider = FindZombie();

            if(zombieCollider != null)
            {
                isAttack = true;
                animator.SetTrigger(attackHashId);
            }
        }
    }

    void Dead()
    {
        GameManager.Instance.PlantDestroy(transform.position);
        SmartPool.Despawn(this.gameObject);
    }

    void LauchAttack()
    {
        zombieCollider.gameObject.GetComponent<HealthManager>().TakeDamage(1);
        isAttack = false;
    }

    Collider2D FindZombie()
    {
        // attackRange caps the ray, so only zombies within that distance to the right start an
        // attack.
        hit = Physics2D.Raycast(raycastOrigin.position, Vector2.right, attackRange, zombieFlyLayer);
        return hit.collider;
    }
}
