/*
 * Tracks hit points for pooled objects and runs a burn effect that does not stack. Death is
 * reported through actionDead, which must be assigned before lethal damage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class HealthManager : MonoBehaviour
{
    private bool isBurning = false;

    private int currentHealth;

    [SerializeField]
    private int maxHealth;

    [SerializeField]
    private GameObject burnFX;

    public int MaxHealth { get { return maxHealth; } }

    public int CurrentHealth { set { currentHealth = value; } }

    public Action actionDead;

    private void OnEnable()
    {
        // Refills health and clears burning on every enable, so pooled objects come back fresh.
        isBurning = false;
        currentHealth = maxHealth;
    }

    public void TakeDamage(int damageTaken)
    {
        // Damage is clamped to what is left: 30 health taking 50 loses 30, lands exactly on 0 and
        // fires actionDead.
        damageTaken = currentHealth > damageTaken ? damageTaken : currentHealth;
        currentHealth -= damageTaken;
        if (currentHealth == 0)
        {
            if (burnFX != null)
            {
                burnFX.SetActive(false);
            }
            actionDead();
        }
    }

    public void Burn(int damagePerSecond, int duration)
    {
        if (!isBurning)
        {
            StartCoroutine(Burning(damagePerSecond, duration));
        }
    }

    IEnumerator Burning(int damagePerSecond, int duration)
    {
        isBurning = true;
        burnFX.SetActive(true);
        // Ticks at once and then each second, so 5 per second for 3 seconds deals up to 15 and
        // stops early on death.
        while (currentHealth > 0 && duration > 0)
        {
            TakeDamage(damagePerSecond);
            duration--;
            yield return new WaitForSeconds(1);
        }
        burnFX.SetActive(false);
        isBurning = false;
    }
}
