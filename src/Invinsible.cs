/*
 * A tile walkable only while the leap ability is owned, checked every frame; stepping on it while
 * walkable fades the sprite in to opaque white with a sound, and stepping off fades it back to
 * transparent over half a second.
 */
using DG.Tweening;
using UnityEngine;

public class Invinsible : LevelObject
{
    [SerializeField] private SpriteRenderer spriteRenderer = null;
    [SerializeField] private AudioClip invinsibleAudio = null;

    void Update()
    {
        Walkable = DataManager.Instance.IsCanDoTheLeapOfFate;

    }

    public override void PlayerSteppedOn()
    {
        base.PlayerSteppedOn();
        if (Walkable)
        {
            TweenAlphaTo(1);
            SoundManager.Instance.Play(invinsibleAudio, .25f);
        }
    }

    public override void PlayerSteppedOff()
    {
        base.PlayerSteppedOff();
        if (Walkable)
        {
            TweenAlphaTo(0);
        }
    }

    void TweenAlphaTo(float to)
    {
        spriteRenderer.DOColor(new Color(1, 1, 1, to), 0.5f);
    }
}
