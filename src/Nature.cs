/*
 * Scatters trees over the map in clusters and grows them in gradually. At Start it collects every
 * cell that has a tile and a biome with tree ids, places a jittered grid of cluster centres, and
 * precomputes each cluster's spawn cells, with density falling toward the edge. On each day change
 * GrowTrees spawns a few pending trees per cluster through TreeManager and drops clusters whose
 * list is empty.
 */
using System.Collections.Generic;
using System.Linq;
using MapGen;
using UnityEngine;

public class Nature : MonoBehaviour
{
    public static Nature Instance { get; private set; }

    private MapBox map;
    private Transform _treesParent;

    List<TreeCluster> activeClusters = new();

    // --- fields for performance tuning ---
    [SerializeField] private float baseClusterDensity = 0.0025f; // % of claimed tiles covered by clusters
    [SerializeField] private int minClusterRadius = 3;
    [SerializeField] private int maxClusterRadius = 8;
    [SerializeField] private float baseTreeDensity = 0.35f; // max chance per tile
    [SerializeField] private float edgeFalloff = 1.2f; // curve for edges
    [SerializeField] private int treesPerStep = 5;

    class TreeCluster
    {
        public Vector3Int center;
        public int radius;
        public BiomeAsset biome;
        public List<Vector3Int> pendingSpawns = new();
    }

    void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(gameObject);

        // Reuses an existing "Trees" object if the scene has one, otherwise creates it, so all
        // spawned trees share one parent.
        _treesParent = GameObject.Find("Trees")?.transform ?? new GameObject("Trees").transform;
    }

    void Start()
    {
        map = MapBox.instance;

        if (map == null)
        {
            Debug.LogError("[Nature] MapBox not found in scene.");
            return;
        }
        
        RenderModeSystem.Instance.treesRoot = _treesParent.gameObject;

        InitializeClusters();
        // Subscribed only after the clusters exist, so the first day change already has spawns to
        // work on.
        Calenda.OnDayChanged += GrowTrees;
    }

    /// <summary>
    /// Appends to activeClusters without clearing it, so calling it again adds another set of
    /// clusters.
    /// </summary>
    public void InitializeClusters()
    {
        if (map == null) return;

        int width = map.width * map.planetScale;
        int height = map.height * map.planetScale;

        // count all tiles that have valid biomes
        List<Vector3Int> validTiles = new();
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                Vector3Int cell = new Vector3Int(x, y, 0);
                if (!map.tilemap.HasTile(cell)) continue;

                var biome = map.GetBiomeAtCell(cell);
                if (biome == null || biome.treeIds == null || biome.treeIds.Length == 0) continue;

                validTiles.Add(cell);
            }
        }

        if (validTiles.Count == 0)
        {
            Debug.Log("🌲 No valid tiles for tree clusters.");
            return;
        }

        // --- calculate dynamic cluster count ---
        int approxClusterCount = Mathf.Max(10, Mathf.RoundToInt(validTiles.Count * baseClusterDensity));
        // adjust radius range based on planet size
        int minR = minClusterRadius * map.planetScale / 5;
        // This uses integer division: at planetScale 5 the radii stay 3 to 8, and at planetScale 2
        // they become 1 to 3.
        int maxR = maxClusterRadius * map.planetScale / 5;

        // grid-based placement to avoid clustering too much
        int clustersX = Mathf.CeilToInt(Mathf.Sqrt(approxClusterCount * width / (float)height));
        // Splits the count into a grid matching the map's aspect ratio. For example, 20 clusters
        // on a 400 by 200 map give ceil(√40) = 7 columns and ceil(20/7) = 3 rows, so up to 21
        // centres.
        int clustersY = Mathf.CeilToInt(approxClusterCount / (float)clustersX);

        float stepX = width / (float)clustersX;
        float stepY = height / (float)clustersY;

        System.Random rng = new System.Random();

        for (int cy = 0; cy < clustersY; cy++)
        {
            for (int cx = 0; cx < clustersX; cx++)
            {
                int x = Mathf.Clamp((int)(cx * stepX + rng.NextDouble() * stepX), 0, width - 1);
                int y = Mathf.Clamp((int)(cy * stepY + rng.NextDouble() * stepY), 0, height - 1);
                Vector3Int center = new Vector3Int(x, y, 0);

                // Centres on cells without a biome or without trees are dropped, so the final count
                // can be below the grid size.
                var biome = map.GetBiomeAtCell(center);
                if (biome == null || biome.treeIds == null || biome.treeIds.Length == 0)
                    continue;
                
                // cluster radius
                int radius = Random.Range(minR, maxR + 1);

                var cluster = new TreeCluster
                {
                    center = center,
                    radius = radius,
                    biome = biome,
                    pendingSpawns = GeneratePendingSpawns(center, radius, biome)
                };

                activeClusters.Add(cluster);
            }
        }

        Debug.Log($"Initialized {activeClusters.Count} tree clusters yay.");
    }

    List<Vector3Int> GeneratePendingSpawns(Vector3Int center, int radius, BiomeAsset biome)
    {
        List<Vector3Int> list = new();
        HashSet<Vector3Int> occupied = new();

        const int MIN_TREE_SPACING = 2;
        bool sparseBiome = biome.sparse;
        int effectiveSpacing = sparseBiome ? 4 : MIN_TREE_SPACING;
        float densityMultiplier = sparseBiome ? 0.35f : 1f;
        // Sparse biomes need 4 cells of clearance instead of 2, keep 35% of the density, and use a
        // steeper falloff.
        float edgeFalloff = sparseBiome ? 1.6f : 1f;
        
        for (int y = -radius; y <= radius; y++)
        {
            for (int x = -radius; x <= radius; x++)
            {
                int tx = center.x + x;
                int ty = center.y + y;

                if (tx < 0 || ty < 0 || tx >= map.width * map.planetScale || ty >= map.height * map.planetScale)
                    continue;

                Vector3Int cell = new Vector3Int(tx, ty, 0);
                if (!map.tilemap.HasTile(cell)) continue;

                float sqrDist = x * x + y * y;
                if (sqrDist > radius * radius) continue;

                float t = Mathf.Sqrt(sqrDist) / radius;

                // The exponent is the field times the local falloff. With defaults, a cell halfway
                // out (t 0.5) has about 0.35 × 0.5^1.2 ≈ 0.15 chance in a normal biome and 0.1225
                // × 0.5^1.92 ≈ 0.03 in a sparse one. The edge (t 1) gets zero.
                float chance = baseTreeDensity * densityMultiplier * Mathf.Pow(1f - t, this.edgeFalloff * edgeFalloff);
                if (Random.value > chance) continue;

                bool tooClose = false;
                // Rejects the cell if any accepted cell lies within effectiveSpacing along both
                // axes. Cells are visited row by row, so only earlier ones can block.
                for (int cx = -effectiveSpacing; cx <= effectiveSpacing && !tooClose; cx++)
                {
                    for (int cy = -effectiveSpacing; cy <= effectiveSpacing && !tooClose; cy++)
                    {
                        if (cx == 0 && cy == 0) continue;
                        Vector3Int neighbor = new Vector3Int(cell.x + cy, cell.y + cx, 0);
                        if (occupied.Contains(neighbor))
                            tooClose = true;
                    }
                }

                if (tooClose) continue;

                list.Add(cell);
                occupied.Add(cell);
            }
        }

        return list;
    }

    void GrowTrees()
    {
        // Iterates a copy because emptied clusters are removed from the list inside the loop.
        foreach (var cluster in activeClusters.ToArray())
        {
            // Walks from the end so RemoveAt leaves unvisited indices valid. With 12 pending and
            // treesPerStep 5, a cluster finishes in three days (5, 5, 2) if every tree id
            // resolves.
            for (int i = cluster.pendingSpawns.Count - 1, spawned = 0; i >= 0 && spawned < treesPerStep; i--)
            {
                Vector3Int cell = cluster.pendingSpawns[i];

                string treeId = cluster.biome.treeIds[Random.Range(0, cluster.biome.treeIds.Length)];
                TreeAsset asset = AssetManager.Instance.trees.FirstOrDefault(t => t.id == treeId);
                if (asset != null)
                {
                    TreeManager.Instance.SpawnTree(asset, cell, map.tilemap, _treesParent);
                    spawned++;
                }

                // A cell is discarded even when its tree id has no asset, and such a cell does not
                // count toward treesPerStep.
                cluster.pendingSpawns.RemoveAt(i);
            }

            if (cluster.pendingSpawns.Count == 0)
                activeClusters.Remove(cluster);
        }
    }
}
