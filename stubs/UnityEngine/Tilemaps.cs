// Stand-in for the engine's tilemaps: tiles by cell on a grid of 11 by 9 world units, the game's
// cell size, with bounds that SetTile grows and CompressBounds shrinks.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Tilemaps
{
    public struct TileData
    {
        public Sprite sprite;
    }

    public interface ITilemap
    {
    }

    public abstract class TileBase : ScriptableObject
    {
        public abstract void GetTileData(Vector3Int position, ITilemap tilemap, ref TileData tileData);
    }

    public class Tile : TileBase
    {
        public Sprite sprite;

        public override void GetTileData(Vector3Int position, ITilemap tilemap, ref TileData tileData)
        {
            tileData.sprite = sprite;
        }
    }

    public class Tilemap : Component
    {
        private readonly Dictionary<Vector3Int, TileBase> tiles = new Dictionary<Vector3Int, TileBase>();

        public Vector3 cellSize = new Vector3(11, 9, 0);
        public Color color = Color.white;

        public Vector3Int origin { get; private set; }
        public Vector3Int size { get; private set; }

        public Bounds localBounds
        {
            get
            {
                var min = Scale(origin);
                var max = Scale(origin + size);
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }

        public TileBase GetTile(Vector3Int position) => tiles.TryGetValue(position, out var tile) ? tile : null;

        public void SetTile(Vector3Int position, TileBase tile)
        {
            if (tile == null)
            {
                tiles.Remove(position);
                return;
            }
            tiles[position] = tile;
            if (size.x == 0)
            {
                SetBounds(position, position);
            }
            else
            {
                var max = origin + size + new Vector3Int(-1, -1, -1);
                SetBounds(new Vector3Int(System.Math.Min(origin.x, position.x), System.Math.Min(origin.y, position.y), System.Math.Min(origin.z, position.z)),
                          new Vector3Int(System.Math.Max(max.x, position.x), System.Math.Max(max.y, position.y), System.Math.Max(max.z, position.z)));
            }
        }

        public void CompressBounds()
        {
            if (tiles.Count == 0)
            {
                origin = size = Vector3Int.zero;
                return;
            }
            var cells = tiles.Keys.ToList();
            SetBounds(new Vector3Int(cells.Min(c => c.x), cells.Min(c => c.y), cells.Min(c => c.z)),
                      new Vector3Int(cells.Max(c => c.x), cells.Max(c => c.y), cells.Max(c => c.z)));
        }

        /// <summary>
        /// Only the transform's position is subtracted, so a rotated or scaled tilemap maps cells
        /// as if it were neither. Unity converts through the full transform.
        /// </summary>
        public Vector3Int WorldToCell(Vector3 world)
        {
            var local = world - transform.position;
            return new Vector3Int((int)System.Math.Floor(local.x / cellSize.x + 1e-4f), (int)System.Math.Floor(local.y / cellSize.y + 1e-4f), 0);
        }

        public Vector3 CellToWorld(Vector3Int cell) => transform.position + Scale(cell);

        public Vector3 GetCellCenterWorld(Vector3Int cell) => CellToWorld(cell) + new Vector3(cellSize.x / 2, cellSize.y / 2, 0);

        private Vector3 Scale(Vector3Int cell) => new Vector3(cell.x * cellSize.x, cell.y * cellSize.y, 0);

        private void SetBounds(Vector3Int min, Vector3Int max)
        {
            origin = min;
            size = new Vector3Int(max.x - min.x + 1, max.y - min.y + 1, max.z - min.z + 1);
        }
    }
}
