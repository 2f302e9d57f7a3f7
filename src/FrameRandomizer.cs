/*
 * Keeps swapping the sprite to a random frame, holding each for a random time between minFrameTime
 * and maxFrameTime; SetFrames restarts the loop with a new set.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class FrameRandomizer : MonoBehaviour
{
    [SerializeField] private Sprite[] frames = null;
    [SerializeField] private float minFrameTime;
    [SerializeField] private float maxFrameTime;

    SpriteRenderer spriteRenderer;

    private void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        // Stops a loop that SetFrames may have started before Start, so only one runs; until Start
        // the renderer check keeps that loop idle.
        StopAllCoroutines();
        StartCoroutine(RandomizeFrames());
    }

    IEnumerator RandomizeFrames()
    {
        while (true)
        {
            if (spriteRenderer && frames != null && frames.Length > 0)
            {
                spriteRenderer.sprite = frames[Random.Range(0, frames.Length)];
            }
            yield return new WaitForSeconds(Random.Range(minFrameTime, maxFrameTime));
        }
    }

    public void SetFrames(Sprite[] frames)
    {
        StopAllCoroutines();
        this.frames = frames;
        StartCoroutine(RandomizeFrames());
    }
}
