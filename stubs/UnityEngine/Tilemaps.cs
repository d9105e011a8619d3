// Stand-in for Unity's engine API (headless; no renderer): grid coordinates and the Tilemap's cells.
using System.Collections.Generic;

namespace UnityEngine.Tilemaps
{
    public abstract class TileBase : Object { }

    public class Tile : TileBase
    {
        public Sprite sprite { get; set; }
    }

    public sealed class TilemapRenderer : Renderer { }

    // Cells are 1 x 1 (no depth); a cell's corner is its coordinates in the tilemap's local space.
    public sealed class Tilemap : Behaviour
    {
        readonly Dictionary<Vector3Int, TileBase> tiles = new Dictionary<Vector3Int, TileBase>();
        readonly Dictionary<Vector3Int, Color> colors = new Dictionary<Vector3Int, Color>();

        public Vector3 CellToWorld(Vector3Int cellPosition) => transform.TransformPoint(new Vector3(cellPosition.x, cellPosition.y, 0f));

        public Vector3Int WorldToCell(Vector3 worldPosition)
        {
            var local = transform.InverseTransformPoint(worldPosition);
            return new Vector3Int(Mathf.FloorToInt(local.x), Mathf.FloorToInt(local.y), 0);
        }

        public Vector3 GetCellCenterWorld(Vector3Int position) => transform.TransformPoint(new Vector3(position.x + 0.5f, position.y + 0.5f, 0f));
        public TileBase GetTile(Vector3Int position) => tiles.TryGetValue(position, out var t) && t ? t : null;
        public bool HasTile(Vector3Int position) => GetTile(position) != null;

        // A null tile clears the cell.
        public void SetTile(Vector3Int position, TileBase tile)
        {
            if (tile) tiles[position] = tile;
            else { tiles.Remove(position); colors.Remove(position); }
        }

        public void SetColor(Vector3Int position, Color color) => colors[position] = color;

        // For the screen: the tiles whose cells the camera sees, counted by their sprite's name.
        internal SortedDictionary<string, int> CountInView(Camera cam)
        {
            var counts = new SortedDictionary<string, int>(System.StringComparer.Ordinal);
            var scale = transform.lossyScale;
            foreach (var kv in tiles)
            {
                if (!kv.Value || !cam.Sees(new Bounds(GetCellCenterWorld(kv.Key), new Vector3(scale.x, scale.y, 0f)))) continue;
                var sprite = (kv.Value as Tile)?.sprite;
                string key = sprite is null ? "(no sprite)" : string.IsNullOrEmpty(sprite.name) ? "(unnamed)" : sprite.name;
                counts[key] = counts.TryGetValue(key, out int n) ? n + 1 : 1;
            }
            return counts;
        }

        // Covers the cells that hold tiles, in the tilemap's local space.
        public Bounds localBounds
        {
            get
            {
                if (tiles.Count == 0) return new Bounds(Vector3.zero, Vector3.zero);
                int minX = int.MaxValue, minY = int.MaxValue, maxX = int.MinValue, maxY = int.MinValue;
                foreach (var c in tiles.Keys)
                {
                    if (c.x < minX) minX = c.x;
                    if (c.y < minY) minY = c.y;
                    if (c.x > maxX) maxX = c.x;
                    if (c.y > maxY) maxY = c.y;
                }
                var b = new Bounds();
                b.SetMinMax(new Vector3(minX, minY, 0f), new Vector3(maxX + 1, maxY + 1, 0f));
                return b;
            }
        }
    }
}
