/*
 * After the player steps off, the tile turns unwalkable, plays its break sound and shows each
 * break frame for a quarter second, leaving the last frame in place.
 */
using System.Collections;
using UnityEngine;

public class Breakable : LevelObject
{
    [SerializeField] private Sprite[] breakFrames = null;
    [SerializeField] private SpriteRenderer spriteRenderer = null;
    [SerializeField] private AudioClip breakSound = null;

    public override void PlayerSteppedOff()
    {
        base.PlayerSteppedOff();

        StartCoroutine(Break());
    }

    IEnumerator Break()
    {
        Walkable = false;
        SoundManager.Instance.Play(breakSound, 0.25f);

        for (int i = 0; i < breakFrames.Length; i++)
        {
            spriteRenderer.sprite = breakFrames[i];
            yield return new WaitForSeconds(0.25f);
        }
    }
}
