/*
 * A candle tile that lights once, either at Init when its tile is named CandleTileLit or when the
 * player first steps on it; only the step plays the flame sound.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class Candle : LevelObject
{
    [SerializeField] private GameObject light = null;
    [SerializeField] private FrameRandomizer flameFrameRandomizer = null;
    [SerializeField] private AffectedByLight afectedByLight = null;
    [SerializeField] private AudioClip _lightFlameSound = null;

    public bool IsLit { get; private set; }

    public override void Init(TileBase tile)
    {
        base.Init(tile);

        IsLit = false;
        if (tile.name == "CandleTileLit")
        {
            LightFlame();
        }
    }

    public override void PlayerSteppedOn()
    {
        base.PlayerSteppedOn();

        if (!IsLit)
        {
            SoundManager.Instance.Play(_lightFlameSound, 1);
            LightFlame();
        }
    }

    public void LightFlame()
    {
        IsLit = true;
        light.SetActive(true);
        flameFrameRandomizer.enabled = true;
        // Disabling the light-driven fade and forcing alpha to 1 keeps a lit candle fully visible
        // whatever the surrounding light.
        afectedByLight.enabled = false;
        afectedByLight.SetAlpha(1f);
    }
}
