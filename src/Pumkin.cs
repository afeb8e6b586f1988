/*
 * Charges along its row once a zombie in the same row touches it. The first such contact starts a
 * coroutine that moves it right, and every aligned contact deals 100 damage. It goes back to the
 * pool when it reaches the LimitZone trigger.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Pumkin : MonoBehaviour
{
    private bool isRun;
    private Animator animator;
    [SerializeField]
    private int movementSpeed;
    [SerializeField]
    private GameObject smokeFX;

    private void Awake()
    {
        isRun = false;
        animator = GetComponent<Animator>();
    }

    private void OnEnable()
    {
        // A pooled pumpkin comes back with the flag and smoke of its last run; its coroutine stopped
        // with it.
        isRun = false;
        smokeFX.SetActive(false);
    }

    IEnumerator Run()
    {
        isRun = true;
        animator.SetTrigger(AnimatorHashString.movement);
        smokeFX.SetActive(true);
        while (isRun)
        {
            transform.Translate(Vector3.right * movementSpeed * Time.deltaTime);
            yield return null;
        }
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if(collider.tag == TagManager.zombie)
        {
            // Row match needs a vertical gap under 0.1. A zombie at y 1.05 counts for a pumpkin at
            // y 1.0; one at y 1.2 is ignored.
            if(Mathf.Abs(transform.position.y - collider.gameObject.transform.position.y) < 0.1f) 
            {
                if (!isRun)
                {
                    StartCoroutine(Run());
                }

                HealthManager zombieHealthManager = collider.gameObject.GetComponent<HealthManager>();
                if (zombieHealthManager != null)
                {
                    zombieHealthManager.TakeDamage(100);
                }
            }            
        }

        if(collider.tag == TagManager.limitZone)
        {
            SmartPool.Despawn(gameObject);
        }
    }
}
