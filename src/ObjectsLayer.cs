/*
 * Turns tiles on the LevelObjects tilemap into spawned LevelObject instances and keeps a
 * cell-to-object map that LevelManager queries. Init must run before any GetObjectAt call. It
 * matches tile assets to prefabs by name, then scans every cell in the tilemap bounds, spawning a
 * prefab at each matched cell and erasing that tile. Last, it registers objects already placed as
 * children of the tilemap.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

public class ObjectsLayer : MonoBehaviour
{
    [SerializeField] private LevelObject secretTile;

    private Tilemap tilemap;
    private Dictionary<TileBase, LevelObject> tilePrefabDict;
    private Dictionary<Vector3Int, LevelObject> objectAt;

    public void Init()
    {
        InitDictionary();
        objectAt = new Dictionary<Vector3Int, LevelObject>();
        tilemap = GameObject.FindGameObjectWithTag("LevelObjects").GetComponent<Tilemap>();
        Fix();
    }

    private void InitDictionary()
    {
        tilePrefabDict = new Dictionary<TileBase, LevelObject>();

        var tiles = Resources.LoadAll<TileBase>("Objects");
        var levelObjects = Resources.LoadAll<LevelObject>("Objects");

        foreach (TileBase tile in tiles)
        {
            foreach (LevelObject levelObject in levelObjects)
            {
                // The match is by name prefix, so a tile named "Door_Red" maps to a prefab named
                // "Door"; if several prefab names match, the last one checked wins.
                if (tile.name.StartsWith(levelObject.name))
                {
                    tilePrefabDict[tile] = levelObject;
                }
            }
        }
    }

    public LevelObject GetObjectAt(Vector3 position)
    {
        return GetObjectAt(tilemap.WorldToCell(position));
    }

    public LevelObject GetObjectAt(Vector3Int position)
    {
        LevelObject value = null;
        objectAt.TryGetValue(position, out value);
        return value;
    }

    private void Fix()
    {
        // The origin and size bounds cover every cell the tilemap has ever held, so no placed tile
        // is missed.
        for (int x = tilemap.origin.x; x < tilemap.origin.x + tilemap.size.x; x++)
        {
            for (int y = tilemap.origin.y; y < tilemap.origin.y + tilemap.size.y; y++)
            {
                var pos = new Vector3Int(x, y, 0);
                ProcessTile(pos);
            }
        }
        // Children are registered after the scan and overwrite scanned entries at the same cell; a
        // child with no LevelObject stores null.
        foreach (Transform child in tilemap.transform)
        {
            objectAt[tilemap.WorldToCell(child.position)] = child.GetComponent<LevelObject>();
        }
    }

    private void ProcessTile(Vector3Int pos)
    {
        TileBase tile = tilemap.GetTile(pos);
        LevelObject prefab = GetLevelObjectPrefabForTile(tile);
        if (prefab != null)
        {
            LevelObject obj = Instantiate(prefab, tilemap.GetCellCenterWorld(pos), Quaternion.identity);
            obj.TilemapPosition = pos;
            objectAt[pos] = obj;
            // The tile is cleared so only the spawned object shows in that cell.
            tilemap.SetTile(pos, null);
            obj.Init(tile);
        }
    }

    private LevelObject GetLevelObjectPrefabForTile(TileBase tile)
    {
        if (tile == null)
        {
            return null;
        }
        LevelObject levelObject;
        if (tilePrefabDict.TryGetValue(tile, out levelObject))
        {
            return levelObject;
        }
        else if (tile.name.StartsWith("Secret"))
        {
            return secretTile;
        }
        return null;
    }
}
