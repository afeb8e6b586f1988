/*
 * A collectible that despawns after lifeTime unless clicked. A click cancels that timer, plays the
 * pickup sound and flies the flower to GameManager's finalPosition, where its value is added and
 * it returns to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RiceFlower : MonoBehaviour
{
    private bool isDone;
    private Transform finalPosition;
    [SerializeField]
    private float lifeTime;
    [SerializeField]
    private float flySpeed;
    [SerializeField]
    private int riceFlowerValue;
    [SerializeField]
    private AudioClip pickUpSFX;

    private void OnEnable()
    {
        isDone = false;
        StartCoroutine(DespawSelf());
    }

    private void Start()
    {
        finalPosition = GameManager.Instance.finalPosition;
    }

    private void OnMouseDown()
    {
        // Stops the lifetime despawn so it cannot remove the flower mid-flight.
        StopAllCoroutines();
        StartCoroutine(MoveToFinal());

        AudioManager.Instance.PlaySoundEffect(pickUpSFX);
    }

    IEnumerator MoveToFinal()
    {
        while (!isDone)
        {
            // Each frame covers flySpeed × deltaTime of the remaining gap, so the flower slows as
            // it closes in. At 0.1 per frame, a 10-unit gap drops below 0.5 after 29 frames.
            transform.position = Vector3.Lerp(transform.position, finalPosition.position, flySpeed * Time.deltaTime);
            if(Vector3.Distance(transform.position, finalPosition.position) < 0.5f)
            {
                GameManager.Instance.AddRiceFlower(riceFlowerValue);
                isDone = true;
            }
            yield return null;
        }

        SmartPool.Despawn(this.gameObject);
    }

    IEnumerator DespawSelf()
    {
        yield return new WaitForSeconds(lifeTime);
        SmartPool.Despawn(this.gameObject);
    }

}
