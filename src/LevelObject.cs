/*
 * Base for tile objects: subclasses set the Walkable, Blocking and Slippery flags and override
 * Init and the step hooks, which do nothing here.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class LevelObject : MonoBehaviour
{
    public bool Walkable;
    public bool Blocking;
    public bool Slippery;

    public Vector3Int TilemapPosition { get; set; }

    public virtual void Init(TileBase tile)
    { }

    public virtual void PlayerSteppedOn()
    { }

    public virtual void PlayerSteppedOff()
    { }
}
