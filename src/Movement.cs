/*
 * Moves an object left at a set speed whenever its owner calls Move, with a timed slow that tints
 * the sprite and does not stack.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Movement : MonoBehaviour
{
    private bool isSlowing = false;

    private float movementSpeedReduced;

    private float currentMovementSpeed;

    private Color currentColor;

    [SerializeField]
    private Color slowColorFx;
    
    private SpriteRenderer spriteRenderer;

    [SerializeField]
    private float movementSpeed;

    private void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        // The original tint is saved once, so the slow tint can be undone on expiry and on
        // re-enable.
        currentColor = spriteRenderer.color;
    }

    private void OnEnable()
    {
        isSlowing = false;
        movementSpeedReduced = 0;
        currentMovementSpeed = 0;
        spriteRenderer.color = currentColor;
    }

    public void Move()
    {
        // Example: speed 2 slowed by 50 percent gives a reduction of 1, so the object moves 1 unit
        // per second.
        currentMovementSpeed = movementSpeed - movementSpeedReduced;
        transform.Translate(Vector2.left * currentMovementSpeed * Time.deltaTime);
    }

    public void Slow(int reducedPercent, float duration)
    {
        // A second slow while one is running is ignored, not refreshed or stacked.
        if (!isSlowing)
        {
            StartCoroutine(Slowing(reducedPercent, duration));
        }
    }

    IEnumerator Slowing(int reducedPercent, float duration)
    {
        isSlowing = true;
        spriteRenderer.color = slowColorFx;
        movementSpeedReduced = movementSpeed * reducedPercent / 100;
        yield return new WaitForSeconds(duration);
        movementSpeedReduced = 0;
        spriteRenderer.color = currentColor;
        isSlowing = false;
    }
}
