/*
 * Produces collectible flowers on a timer for as long as the plant is alive. Start installs Dead
 * as the health callback, which passes the plant's position to GameManager.PlantDestroy and
 * returns it to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Rice : MonoBehaviour
{
    private bool isAlive;
    private Vector3 riceFlowerPositon;
    private HealthManager healthManager;
    [SerializeField]
    private float cooldown;
    [SerializeField]
    private float cooldownFirst;
    [SerializeField]
    private GameObject riceFlower;

    private void OnEnable()
    {
        isAlive = true;
        // StartCoroutine runs Produce only up to its first wait, so the spawn position set next is
        // ready before any flower appears.
        StartCoroutine(Produce());
        riceFlowerPositon = new Vector3(transform.position.x, transform.position.y, -0.1f);
    }

    private void Start()
    {
        healthManager = GetComponent<HealthManager>();
        healthManager.actionDead = Dead;
    }

    void Dead()
    {
        isAlive = false;
        GameManager.Instance.PlantDestroy(transform.position);
        SmartPool.Despawn(this.gameObject);
    }

    IEnumerator Produce()
    {
        // With cooldownFirst 5 and cooldown 10, flowers spawn 5, 15 and 25 seconds after enabling,
        // and so on.
        yield return new WaitForSeconds(cooldownFirst);
        SmartPool.Spawn(riceFlower, riceFlowerPositon, Quaternion.identity);

        while (isAlive)
        {
            yield return new WaitForSeconds(cooldown);
            SmartPool.Spawn(riceFlower, riceFlowerPositon, Quaternion.identity);
        }
    }
}
