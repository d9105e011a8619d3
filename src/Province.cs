/*
 * Holds one territory of a nation: its claimed grid cells, an inventory, its population and a city
 * planner. TickExpansion grows the territory by one neighbouring free cell at a time. It pays that
 * cell's biome expansion costs from the inventory and registers the cell with NationGrid so other
 * provinces skip it. TryAssignMissionary occasionally sends a grown member towards a distant cell
 * when wood is plentiful. The centroid of the claimed cells serves as the province centre. Cells
 * are mapped between the nation tilemap and the MapBox tilemap through world positions when
 * placing the campfire or snapping to a cell without a building.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Province
{
    public int id;
    public string name;
    public Nation nation;
    public BuildingInstance campfire;
    public CityPlanner cityPlanner;
    private const float EXPANSION_COOLDOWN = 30f;
    private const int REQUIRED_WOOD_FOR_MISSIONARY = 600;
    private const float MISSIONARY_CHANCE = 0.05f; // 5% chance per call
    private float expansionTimer = 0f;

    /// <summary>
    /// Cells this province owns; ClaimTile adds to this set and to NationGrid together, and both
    /// expansion candidates and the centre are derived from it.
    /// </summary>
    public HashSet<Vector3Int> claimedTiles = new HashSet<Vector3Int>();
    public Inventory inventory { get; private set; } = new Inventory();
    public List<Actor> population = new List<Actor>();

    /// <summary>
    /// The founder becomes the first population member; no tiles are claimed here, so until some
    /// are added, expansion finds no candidates and the centre is (0,0,0).
    /// </summary>
    public Province(int id, string name, Nation nation, Actor founder)
    {
        this.id = id;
        this.name = name;
        this.nation = nation;
        this.inventory = new Inventory();
        this.population.Add(founder);
        cityPlanner = new CityPlanner(this);

        // Stagger initial timer for each province
        expansionTimer = Random.Range(0f, EXPANSION_COOLDOWN);
    }

    public void addActor(Actor actor)
    {
        population.Add(actor);
    }

    public void TickExpansion(float dt)
    {
        // Drops neighbours already owned by this or any other province, leaving only free cells on
        // the frontier.
        var candidates = GetAdjacentTiles()
            .Where(cell => !claimedTiles.Contains(cell) && !NationGrid.Instance.IsClaimed(cell))
            .ToList();

        if (candidates.Count == 0)
        {
            UnityEngine.Debug.Log("Kill yourself");
            return;
        }

        // Tries tiles from the highest summed expansion cost down and pays for the first it can, so
        // expansion favours the most expensive land it can pay for; with none, nothing is claimed.
        var bestExpansion = candidates
            .OrderByDescending(EvaluateTileValue)
            .Cast<Vector3Int?>()
            .FirstOrDefault(cell => ConsumeResourcesForExpansion(cell.Value));
        // Casting to a nullable type makes "nothing affordable" null rather than Vector3Int.zero,
        // which is a real cell. The sort scores every candidate first, then the resource check
        // runs lazily and stops at the first tile it pays for, so at most one tile is paid for per
        // call.
        if (bestExpansion == null)
            return;

        ClaimTile(bestExpansion.Value);
    }

    public void TryAssignMissionary()
    {
        // Looked up by id on each call; without a wood asset no missionary can be sent.
        ItemAsset wood = AssetManager.Instance.items.FirstOrDefault(i => i.id == "wood");
        if (wood == null) return;

        // Require some minimum wood
        if (inventory.GetCount(wood) < REQUIRED_WOOD_FOR_MISSIONARY) return;

        // Random chance
        if (Random.value >= MISSIONARY_CHANCE) return;

        // Find available actor (not dead or baby)
        var availableActors = population.Where(a => !a.IsDead && !a.IsBaby).ToList();
        if (availableActors.Count == 0) return;

        // Integer Random.Range excludes the upper bound, so every index in the list can be picked.
        Actor missionary = availableActors[Random.Range(0, availableActors.Count)];

        // Pick a tile far from the province center (20+ tiles away on each axis)
        Vector3Int farTile = FindFarTile();
        // The target is stored on the actor's blackboard as a world position on the nation
        // tilemap, not as a cell.
        Vector3 worldPos = NationGrid.Instance.nationTilemap.GetCellCenterWorld(farTile);

        // Assign missionary task
        missionary.blackboard.Set("missionary_target", worldPos);
        AIActivity.Set(missionary, $"assigned as missionary to establish new province at {farTile}");
        // Consume wood
        inventory.Remove(wood, 60);
    }

    /// <summary>
    /// Integer Random.Range excludes 40, so each axis moves 20 to 39 cells from the centroid with a
    /// random sign, e.g. centre (5,5) and offset (23,-31) give (28,-26); the result isn't checked
    /// against claimed or occupied cells.
    /// </summary>
    private Vector3Int FindFarTile()
    {
        // Random offset of 20-39 tiles in a random direction on each axis
        Vector3Int offset = new Vector3Int(
            Random.Range(20, 40) * (Random.value < 0.5f ? 1 : -1),
            Random.Range(20, 40) * (Random.value < 0.5f ? 1 : -1),
            0);
        return GetCenterTile() + offset;
    }

    /// <summary>
    /// Collects the four orthogonal neighbours of every claimed cell; the set removes duplicates
    /// shared between cells, and owned cells remain for the caller to filter out.
    /// </summary>
    private IEnumerable<Vector3Int> GetAdjacentTiles()
    {
        HashSet<Vector3Int> results = new HashSet<Vector3Int>();
        foreach (var cell in claimedTiles)
        {
            var dirs = new[]
            {
                cell + Vector3Int.up,
                cell + Vector3Int.down,
                cell + Vector3Int.left,
                cell + Vector3Int.right
            };
            foreach (var d in dirs)
                results.Add(d);
        }
        return results;
    }

    /// <summary>
    /// Ranks a cell by the sum of its biome's cost amounts across all resources; a cell without a
    /// biome scores 0 and is tried last.
    /// </summary>
    private float EvaluateTileValue(Vector3Int cell)
    {
        Vector3 worldPos = NationGrid.Instance.nationTilemap.GetCellCenterWorld(cell);
        BiomeAsset biome = MapGen.MapBox.instance.GetBiomeAtWorldPosition(worldPos);
        if (biome == null) return 0f;

        float score = 0f;

        foreach (var cost in biome.expansionCosts)
        {
            score += cost.amount;
        }

        return score;
    }

    /// <summary>
    /// Works all-or-nothing: every cost is checked before any is removed, so a shortfall in one
    /// resource leaves the inventory untouched. A biome with no costs returns false, so such a cell
    /// is never claimed.
    /// </summary>
    private bool ConsumeResourcesForExpansion(Vector3Int cell)
    {
        Vector3 worldPos = NationGrid.Instance.nationTilemap.GetCellCenterWorld(cell);
        BiomeAsset biome = MapGen.MapBox.instance.GetBiomeAtWorldPosition(worldPos);
        if (biome == null || biome.expansionCosts.Count == 0)
        { Debug.Log("province is gay"); return false; }
        foreach (var cost in biome.expansionCosts)
        {
            if (inventory.GetCount(cost.resource) < cost.amount)
                return false;
        }

        // Consume resources
        foreach (var cost in biome.expansionCosts)
        {
            inventory.Remove(cost.resource, cost.amount);
        }

        return true;
    }

    private void ClaimTile(Vector3Int cell)
    {
        claimedTiles.Add(cell);
        // Updates both the local set and the shared grid so that this province and all others
        // exclude the cell from later candidates.
        NationGrid.Instance.ClaimTile(cell, this);
    }

    public Vector3Int GetCenterTile()
    {
        // With no claims, the centre falls back to cell (0,0,0).
        if (claimedTiles.Count == 0)
            return Vector3Int.zero;

        int sumX = 0, sumY = 0;
        foreach (var tile in claimedTiles)
        {
            sumX += tile.x;
            sumY += tile.y;
        }

        int count = claimedTiles.Count;
        // Integer division truncates towards zero, e.g. x values -1 and -2 average to -1, not -2.
        return new Vector3Int(sumX / count, sumY / count, 0);
    }

    /// <summary>
    /// Maps the nation cell to a MapBox cell through its world centre and spawns a campfire there
    /// only if no building already occupies that cell.
    /// </summary>
    public void SpawnCampfire(Vector3Int nationCell)
    {
        BuildingAsset campfireAsset = AssetManager.Instance.buildings.FirstOrDefault(b => b.id == "campfire");
        if (campfireAsset == null)
        {
            Debug.LogError("Campfire building asset not found!");
            return;
        }
        // Cleared first so that if the cell is occupied, campfire ends up null rather than keeping
        // an earlier building.
        campfire = null;
        // Get world position from NationTilemap cell
        Vector3 nationWorldPos = NationGrid.Instance.nationTilemap.GetCellCenterWorld(nationCell);

        // Convert world position to MapBox cell
        Vector3Int mapBoxCell = MapGen.MapBox.instance.tilemap.WorldToCell(nationWorldPos);
        BuildingInstance building = null;
        // Spawn building on MapBox tilemap at mapBoxCell
        if (!BuildingManager.Instance.TryGetBuilding(mapBoxCell, out building))
        {
            BuildingManager.Instance.SpawnBuilding(campfireAsset, mapBoxCell, MapGen.MapBox.instance.tilemap, MapGen.MapBox.instance.transform);
            // The new instance is fetched back by cell after spawning; campfire stays null if no
            // building is registered there.
            campfire = BuildingManager.Instance.TryGetBuilding(mapBoxCell, out building) ? building : null;
        }
        else
        {
            Debug.LogWarning($"Cannot place campfire at MapBox cell {mapBoxCell}, tile already occupied.");
        }
    }
    public Vector3 GetWorldCenter()
    {
        Vector3Int centerTile = GetCenterTile();
        return NationGrid.Instance.nationTilemap.GetCellCenterWorld(centerTile);
    }
    public Vector3 SnapToBuildable(Vector3 worldPos)
    {
        Vector3Int cell = MapGen.MapBox.instance.tilemap.WorldToCell(worldPos);
        // Searches square rings of radius 0 to 6 around the cell, up to 13 by 13 cells, and
        // returns the centre of the first cell without a building.
        for (int r = 0; r <= 6; r++)
        {
            for (int dx = -r; dx <= r; dx++)
            {
                for (int dy = -r; dy <= r; dy++)
                {
                    // Skips interior cells, which were already tested at a smaller radius, so each
                    // ring visits only its border, 8r cells for r above 0.
                    if (Mathf.Abs(dx) != r && Mathf.Abs(dy) != r) continue;

                    Vector3Int candidate = cell + new Vector3Int(dx, dy, 0);
                    BuildingInstance existing;
                    if (!BuildingManager.Instance.TryGetBuilding(candidate, out existing))
                    {
                        return MapGen.MapBox.instance.tilemap.GetCellCenterWorld(candidate);
                    }
                }
            }
        }
        // If every cell within radius 6 holds a building, the original unsnapped position is
        // returned.
        return worldPos;
    }
}
