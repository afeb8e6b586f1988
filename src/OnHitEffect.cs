/*
 * Holds the effects a hit applies: stun, knockback, slow and burn switches with their settings.
 * The slow and burn fields match the parameters of Movement.Slow and HealthManager.Burn.
 */
using UnityEngine;

public class OnHitEffect : MonoBehaviour
{
    [SerializeField]
    public bool isStuning;

    [SerializeField]
    public float stunDuration;

    [SerializeField]
    public bool isKnockBack;

    [SerializeField]
    public float knockBackForce;

    [SerializeField]
    public bool isSlowing;
    
    [SerializeField]
    public float slowDuration;

    [SerializeField]
    public int reducedPercent;
    
    [SerializeField]
    public bool isBurning;

    [SerializeField]
    public int burnDuration;

    [SerializeField]
    public int damagePerSecond;
}
