/*
 * Drives a zombie through Move, Attack and Stun. Update walks it only while it is alive and in
 * Move. A plant trigger ahead in its row switches it to Attack, where LauchDamage hits the first
 * plant the leftward ray finds, or falls back to Move when none is left. Stun pauses both
 * animations for a set time, then a fresh ray picks Attack or Move. On death it disables its
 * collider and plays Death, and DespawnSelf reports to ObjectSpawn and returns it to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Movement))]
[RequireComponent(typeof(HealthManager))]
public class ZombieController : MonoBehaviour
{
    private bool isAlive;
    private RaycastHit2D hit;
    private Movement movement;
    private Animator animator;
    private State currentState;
    private LayerMask zombieLayer;
    private Collider2D zombieCollider;
    private HealthManager healthManager;

    [SerializeField]
    private int meleeDamage;
    [SerializeField]
    private float attackRange;
    [SerializeField]
    private GameObject stunFX;
    [SerializeField]
    private LayerMask plantLayer;
    [SerializeField]
    private LayerMask ignoreRaycast;
    [SerializeField]
    private Transform raycastOrigin;
    [SerializeField]
    private AudioClip hitSoundEffect;

    private void Awake()
    {
        animator = GetComponent<Animator>();
        movement = GetComponent<Movement>();
        healthManager = GetComponent<HealthManager>();
        zombieCollider = GetComponent<BoxCollider2D>();
        healthManager.actionDead = Dead;
    }

    private void OnEnable()
    {
        // OnEnable runs on every activation, unlike Awake, so state, collider and animator are
        // reset here for each spawn.
        isAlive = true;
        currentState = State.Move;
        zombieCollider.enabled = true;
        // Saves the current layer and sets the layer from ignoreRaycast. OnTriggerExit2D restores
        // it when the zombie leaves the LimitZone trigger.
        zombieLayer = gameObject.layer;
        gameObject.layer = (int)Mathf.Log(ignoreRaycast.value, 2);
        AnimatorSwitchState(false, true);
    }

    void Update()
    {
        if(isAlive && currentState == State.Move)
        {
            movement.Move();
        }
    }

    void Dead()
    {
        isAlive = false;
        // With the collider off, no more trigger hits arrive while the death animation plays.
        zombieCollider.enabled = false;
        animator.SetTrigger(AnimatorHashString.death);
    }

    void DespawnSelf()
    {
        ObjectSpawn.Instance.ZombieDeath();
        // A zombie killed mid-stun still has stunFX active, so the effect is turned off before
        // despawning.
        if (currentState == State.Stun)
        {
            stunFX.SetActive(false);
        }
        SmartPool.Despawn(this.gameObject);
    }

    void LauchDamage()
    {
        // Outside Attack this does nothing, so a call that arrives after a stun or a return to
        // Move deals no damage.
        if(currentState != State.Attack)
        {
            return;
        }

        // The target is re-checked on each hit; once the plant is gone, the zombie resumes
        // walking.
        hit = Physics2D.Raycast(raycastOrigin.position, Vector2.left, attackRange, plantLayer);
        if(hit.collider != null)
        {
            HealthManager plantHealthManager = hit.collider.gameObject.GetComponent<HealthManager>();
            if(plantHealthManager != null)
            {
                plantHealthManager.TakeDamage(meleeDamage);
            }

            AudioManager.Instance.PlaySoundEffect(hitSoundEffect);
        }
        else
        {
            currentState = State.Move;
            AnimatorSwitchState(false, true);
        }
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if(collider.tag == TagManager.plant && CheckPlantPosition(collider.gameObject) && currentState != State.Attack && currentState != State.Stun)
        {
            currentState = State.Attack;
            AnimatorSwitchState(true, false);
        }

        if(collider.tag == TagManager.brain)
        {
            GameManager.Instance.Loser();
        }
    }

    void OnTriggerExit2D(Collider2D collider)
    {
        if(collider.tag == TagManager.limitZone)
        {
            gameObject.layer = zombieLayer;
        }
    }

    bool CheckPlantPosition(GameObject plant)
    {
        // A plant counts only if it is left of the zombie and in its row. A zombie at (5, 2)
        // accepts a plant at (4, 2.05) but not one at (6, 2).
        bool isLeftOfZombie = plant.transform.position.x < transform.position.x;
        bool isInRow = Mathf.Abs(plant.transform.position.y - transform.position.y) < 0.1f;

        if (isLeftOfZombie && isInRow)
        {
            return true;
        }

        return false;
    }

    public void KnockBack(float knockBackForce)
    {
        // Moves the zombie right by knockBackForce world units in one step, without physics.
        transform.position = transform.position + Vector3.right * knockBackForce;
    }

    public void Stun(float duration)
    {
        // Ignored while already stunned, so a second stun neither stacks with nor extends the
        // first.
        if (currentState != State.Stun)
        {
            StartCoroutine(Stuning(duration));
        }
    }

    IEnumerator Stuning(float duration)
    {
        currentState = State.Stun;
        stunFX.SetActive(true);
        AnimatorSwitchState(false, false);
        yield return new WaitForSeconds(duration);
        currentState = State.Move;
        stunFX.SetActive(false);
        FindPlant();
    }

    void FindPlant()
    {
        hit = Physics2D.Raycast(raycastOrigin.position, Vector2.left, attackRange, plantLayer);
        if(hit.collider == null)
        {
            currentState = State.Move;
            AnimatorSwitchState(false, true);
        }
        else
        {
            currentState = State.Attack;
            AnimatorSwitchState(true, false);
        }
    }

    void FindPlantOnLastFrame()
    {
        // Unlike FindPlant, this only leaves Attack when no plant remains; it never starts an
        // attack.
        hit = Physics2D.Raycast(raycastOrigin.position, Vector2.left, attackRange, plantLayer);
        if (hit.collider == null)
        {
            currentState = State.Move;
            AnimatorSwitchState(false, true);
        }
    }

    void AnimatorSwitchState(bool attack, bool movement)
    {
        animator.SetBool(AnimatorHashString.attack, attack);
        animator.SetBool(AnimatorHashString.movement, movement);
    }

    public enum State
    {
        Stun        =   0,
        Move        =   1,
        Attack      =   2,
        Find        =   3
    }
}
