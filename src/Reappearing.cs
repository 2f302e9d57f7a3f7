/*
 * Flips a tile between walkable and unwalkable every interval seconds. The interval and the
 * starting state are read from the tile's name. Each flip plays a good or bad sound and fades the
 * lit alpha over half a second.
 */
using DG.Tweening;
using System.Collections;
using System.Globalization;
using UnityEngine;
using UnityEngine.Tilemaps;

public class Reappearing : LevelObject
{

    [SerializeField] AffectedByLight affectedByLight;

    [SerializeField] AudioSource _audioSource = default;
    [SerializeField] AudioClip _flipGoodSound = default, _flipBadSound = default;


    float interval;

    public override void Init(TileBase tile)
    {
        base.Init(tile);

        // The name is split on dashes. For "X-2.5-off", part 1 gives a 2.5 second interval, parsed
        // with invariant culture so the dot reads the same in every locale. Part 2 starts the tile
        // unwalkable at 0.25 alpha.
        var splittedName = tile.name.Split('-');

        interval = float.Parse(splittedName[1], CultureInfo.InvariantCulture);
        Walkable = splittedName[2] == "on";

        TweenMaxAlphaTo(Walkable ? 1 : 0.25f);
    }

    private void Start()
    {
        StartCoroutine(StartInterval());
    }

    IEnumerator StartInterval()
    {
        while (true)
        {
            yield return new WaitForSeconds(interval);

            Walkable = !Walkable;
            _audioSource.PlayOneShot(Walkable ? _flipGoodSound : _flipBadSound);
            TweenMaxAlphaTo(Walkable ? 1 : 0.25f);
        }
    }

    void TweenMaxAlphaTo(float to)
    {
        DOTween.To(() => affectedByLight.MaxAlpha, 
                   v => affectedByLight.MaxAlpha = v,
                   to,
                   .5f);
    }
}
