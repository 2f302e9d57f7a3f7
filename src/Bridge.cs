/*
 * A colored bridge tile that flips between walkable and unwalkable and fades its light-driven
 * maximum alpha to match; Button calls ToggleIfColor, and Init flips tiles placed as turned-off
 * variants.
 */
using UnityEngine;
using UnityEngine.Tilemaps;
using DG.Tweening;

public class Bridge : LevelObject
{
    [SerializeField] private TileBase[] turnedOffBridgeTiles;
    [SerializeField] private BridgeColor color;
    [SerializeField] private AffectedByLight affectedByLight = null;

    public override void Init(TileBase tile)
    {
        base.Init(tile);

        foreach (TileBase bridgeTile in turnedOffBridgeTiles)
        {
            if (tile == bridgeTile)
            {
                Toggle();
            }
        }
    }

    public void ToggleIfColor(BridgeColor colorToSwitch)
    {
        if (color == colorToSwitch)
        {
            Toggle();
        }
    }

    void Toggle()
    {
        Walkable = !Walkable;
        // Walkable tiles fade to full alpha and unwalkable ones to 0.25, over half a second.
        TweenMaxAlphaTo(Walkable ? 1f : 0.25f);
    }

    void TweenMaxAlphaTo(float to)
    {
        DOTween.To(() => affectedByLight.MaxAlpha,
            v =>
            {
                affectedByLight.MaxAlpha = v;
            },
            to, 0.5f);
    }
}
