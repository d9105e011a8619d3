using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Tilemaps;

namespace MapGen
{
    /// <summary>
    /// Builds the planet in Awake: a biome per cell from Perlin noise over the planet's biome group,
    /// a tile per cell on the tilemap, and a far-view sprite with one pixel per cell. The map covers
    /// cells (0,0) to (width*planetScale-1, height*planetScale-1).
    /// </summary>
    public class MapBox : MonoBehaviour
    {
        public static MapBox instance;

        public Tilemap tilemap;
        public string planetType;
        public int width;
        public int height;
        public int planetScale;
        public SpriteRenderer planetSprite;

        // Noise frequency per base cell, so features grow with planetScale.
        const float BIOME_NOISE_SCALE = 0.08f;
        const float SHADE_NOISE_SCALE = 0.3f;

        BiomeAsset[,] cellBiomes;

        void Awake()
        {
            instance = this;

            // An empty planet type picks a random planet.
            var planets = AssetManager.Instance.planets;
            if (string.IsNullOrEmpty(planetType))
                planetType = planets[Random.Range(0, planets.Count)].id;

            PlanetAsset planet = planets.FirstOrDefault(p => p.id == planetType);
            BiomeGroupAsset group = AssetManager.Instance.biomeGroups.FirstOrDefault(g => g.id == planet.biomeGroupId);
            List<BiomeAsset> biomes = group.biomeIds
                .Select(id => AssetManager.Instance.biomes.FirstOrDefault(b => b.id == id))
                .Where(b => b != null)
                .ToList();

            int w = width * planetScale;
            int h = height * planetScale;
            cellBiomes = new BiomeAsset[w, h];

            // One shared tile per biome.
            var tiles = new Dictionary<BiomeAsset, Tile>();
            foreach (var biome in biomes)
                tiles[biome] = new Tile { sprite = biome.tileSprites.FirstOrDefault() };

            var texture = new Texture2D(w, h);
            // Random offsets give each map its own noise.
            float ox = Random.Range(0f, 1000f), oy = Random.Range(0f, 1000f);
            float sx = Random.Range(0f, 1000f), sy = Random.Range(0f, 1000f);

            for (int y = 0; y < h; y++)
            {
                for (int x = 0; x < w; x++)
                {
                    float bx = x / (float)planetScale, by = y / (float)planetScale;
                    float n = Mathf.PerlinNoise(ox + bx * BIOME_NOISE_SCALE, oy + by * BIOME_NOISE_SCALE);
                    // Noise can stray just past 0..1, so the index is clamped.
                    int index = Mathf.Clamp((int)(n * biomes.Count), 0, biomes.Count - 1);
                    BiomeAsset biome = biomes[index];

                    cellBiomes[x, y] = biome;
                    tilemap.SetTile(new Vector3Int(x, y, 0), tiles[biome]);

                    // The far view mixes the biome's two colours by a finer noise.
                    bool second = Mathf.PerlinNoise(sx + bx * SHADE_NOISE_SCALE, sy + by * SHADE_NOISE_SCALE) > 0.5f;
                    texture.SetPixel(x, y, ParseHex(second ? biome.farColorHex2 : biome.farColorHex));
                }
            }
            texture.Apply();

            // One pixel per unit, so each pixel covers its cell, centred on the map.
            planetSprite.sprite = Sprite.Create(texture, new Rect(0, 0, w, h), new Vector2(0.5f, 0.5f), 1f);
            planetSprite.sprite.name = planetType;
            Vector3 center = tilemap.CellToWorld(Vector3Int.zero) + new Vector3(w / 2f, h / 2f, 0f);
            planetSprite.transform.position = new Vector3(center.x, center.y, planetSprite.transform.position.z);

            Globals.Instance.gameState = GameState.Active;
        }

        /// <summary>
        /// Null off the map.
        /// </summary>
        public BiomeAsset GetBiomeAtCell(Vector3Int cell)
        {
            if (cell.x < 0 || cell.y < 0 || cell.x >= cellBiomes.GetLength(0) || cell.y >= cellBiomes.GetLength(1))
                return null;
            return cellBiomes[cell.x, cell.y];
        }

        public BiomeAsset GetBiomeAtWorldPosition(Vector3 pos)
        {
            return GetBiomeAtCell(tilemap.WorldToCell(pos));
        }

        /// <summary>
        /// Null off the map, where no tile was set.
        /// </summary>
        public TileBase GetTileAtWorldPosition(Vector3 pos, out Vector3Int cell)
        {
            cell = tilemap.WorldToCell(pos);
            return tilemap.GetTile(cell);
        }

        /// <summary>
        /// "#RRGGBB" to an opaque colour.
        /// </summary>
        static Color ParseHex(string hex)
        {
            int rgb = System.Convert.ToInt32(hex.TrimStart('#'), 16);
            return new Color(((rgb >> 16) & 0xFF) / 255f, ((rgb >> 8) & 0xFF) / 255f, (rgb & 0xFF) / 255f);
        }
    }
}
