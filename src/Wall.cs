/*
 * A breakable wall that swaps to a breaking sprite, waits half a second and then destroys itself.
 */
using System.Collections;
using UnityEngine;

public class Wall : LevelObject
{
    [SerializeField]
    SpriteRenderer spriteRenderer;
    [SerializeField]
    Sprite breakingSprite;

    bool breaking;

    void Start()
    {
        breaking = false;
    }

    public void Break()
    {
        // The flag stops repeated Break calls from starting a second coroutine.
        if (!breaking)
        {
            StartCoroutine(DoBreak());
        }
    }

    IEnumerator DoBreak()
    {
        breaking = true;
        spriteRenderer.sprite = breakingSprite;
        yield return new WaitForSeconds(.5f);
        Destroy(gameObject);
    }
}
