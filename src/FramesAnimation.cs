/*
 * Plays frames in order at FPS frames per second, looping forever; SetFPS restarts the loop at the
 * current frame and SetFrames restarts it from frame 0.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class FramesAnimation : MonoBehaviour
{
    [SerializeField] private float FPS;
    [SerializeField] private Sprite[] frames = null;

    SpriteRenderer spriteRenderer;
    int frame;

    private void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    private void Start()
    {
        frame = 0;
        StartCoroutine(Animate());
    }

    IEnumerator Animate()
    {
        while (true)
        {
            // Wraps the index by one full length, e.g. frame 4 of a 4-frame set becomes 0.
            if (frame >= frames.Length)
            {
                frame -= frames.Length;
            }
            spriteRenderer.sprite = frames[frame];
            // With FPS 8 each frame holds 1/8 = 0.125 seconds.
            yield return new WaitForSeconds(1f / FPS);
            frame++;
        }
    }

    public void SetFPS(float newFPS)
    {
        StopAllCoroutines();
        FPS = newFPS;
        StartCoroutine(Animate());
    }
    public void SetFrames(Sprite[] newFrames)
    {
        StopAllCoroutines();
        frames = newFrames;
        frame = 0;
        StartCoroutine(Animate());
    }
}
