/*
 * Plans where a province puts new buildings and holds the resulting construction orders for other
 * code to read and remove. Construction fills the buildable list and lays out one order per entry.
 * Tick repeats the refresh every PLAN_INTERVAL seconds and tops orders up toward a
 * population-based cap, serving queued home requests first. Every placement goes through
 * FindBuildingSpot, which records each position it returns in reservedSpots so later placements
 * keep their distance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public sealed class CityPlanner
{
    public readonly Province province;

    private readonly List<BuildingAsset> availableBuildings = new();
    private readonly List<ConstructionOrder> constructionOrders = new();
    public IReadOnlyList<ConstructionOrder> Orders => constructionOrders;
    private readonly Queue<Actor> pendingHomeRequests = new();

    /// <summary>
    /// Entries are only cleared by GenerateCityLayout, and removing an order leaves its spot
    /// reserved.
    /// </summary>
    private readonly List<Vector3> reservedSpots = new();
    private Vector3 center;

    private const float BASE_SPACING = 4.5f;
    private const int POSITION_ATTEMPTS = 25;
    private const float PLAN_INTERVAL = 30f; // every 30 seconds
    /// <summary>
    /// Starts at zero, so the first Tick plans at once and later ones wait 30 seconds.
    /// </summary>
    private float timer = 0f;

    public CityPlanner(Province province)
    {
        this.province = province;
        center = province.GetWorldCenter();
        Initialize();
    }

    void Initialize()
    {
        CollectAvailableBuildings();
        GenerateCityLayout();
    }

    public void Tick(float dt)
    {
        timer -= dt;
        if (timer > 0f) return;

        timer = PLAN_INTERVAL;
        // Center and the buildable list are refreshed first because the province can change and
        // its inventory decides what is affordable.
        center = province.GetWorldCenter();
        CollectAvailableBuildings();
        PlanNewBuildings();
    }

    void CollectAvailableBuildings()
    {
        var species = province.nation.species;
        var era = species.currentEra;
        availableBuildings.Clear();

        var allBuildings = AssetManager.Instance.buildings;
        var buildIDs = species.asset.buildingIds;

        // Output follows the species' id order. The break keeps each id to at most one asset, but
        // an id listed twice is added twice.
        for (int i = 0; i < buildIDs.Count; i++)
        {
            string id = buildIDs[i];
            for (int j = 0; j < allBuildings.Count; j++)
            {
                var b = allBuildings[j];
                if (b.id == id && b.canBeBuilt && b.era == era && CanAfford(b))
                {
                    availableBuildings.Add(b);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// True only if every cost resolves to a known item and the inventory holds at least that
    /// amount; a building with no costs is always affordable.
    /// </summary>
    bool CanAfford(BuildingAsset building)
    {
        var inv = province.inventory;
        for (int i = 0; i < building.resourcesToBuild.Count; i++)
        {
            var cost = building.resourcesToBuild[i];
            var item = AssetManager.Instance.items.Find(it => it.id == cost.id);
            if (item == null || inv.GetCount(item) < cost.amount)
                return false;
        }
        return true;
    }

    void PlanNewBuildings()
    {
        // With nothing buildable, queued home requests stay queued until a later tick.
        if (availableBuildings.Count == 0) return;

        // Handle queued home requests first
        while (pendingHomeRequests.Count > 0)
        {
            var actor = pendingHomeRequests.Dequeue();
            var home = availableBuildings.Find(b => b.category == BuildingCategory.Home);
            // The actor was already dequeued, so with no Home building available their request is
            // dropped and needs a new RequestHome.
            if (home == null) continue;

            // The ring widens with the reserved spot count, e.g. 10 reserved spots give radius 3 +
            // 3 = 6.
            Vector3 pos = FindBuildingSpot(ringRadius: 3f + reservedSpots.Count * 0.3f, spacing: 1.8f);
            constructionOrders.Add(new ConstructionOrder { building = home, position = pos, requester = actor });
        }

        // One order per three residents, between 1 and 12: 20 residents give 6, 50 give 12, 2 give
        // 1. Home orders count toward it.
        int maxPlan = Mathf.Clamp(province.population.Count / 3, 1, 12);
        if (constructionOrders.Count >= maxPlan) return;

        int existing = constructionOrders.Count;
        _ = UnityEngine.Random.value;
        // Starts further out as more orders exist, e.g. 5 existing orders start the ring at 8.5.
        float ring = 4f + existing * 0.9f;

        // Picks that land on a Home still use up an iteration, so a tick can add fewer orders than
        // the gap to maxPlan.
        for (int i = existing; i < maxPlan; i++)
        {
            var prefab = availableBuildings[UnityEngine.Random.Range(0, availableBuildings.Count)];
            if (prefab.category == BuildingCategory.Home) continue;

            float spacing = BASE_SPACING;
            if (prefab.category == BuildingCategory.Production) spacing += 1.5f;

            Vector3 pos = FindBuildingSpot(ring, spacing);

            constructionOrders.Add(new ConstructionOrder { building = prefab, position = pos });
            ring += 1.4f;
        }
    }

    /// <summary>
    /// Adds one order per buildable entry on rings 3, 4.4, 5.8 and so on. Production needs 6 units
    /// of clearance and Military needs 6.5. It clears reservedSpots but not constructionOrders.
    /// </summary>
    void GenerateCityLayout()
    {
        reservedSpots.Clear();
        if (availableBuildings.Count == 0)
        {
            return;
        }

        float ring = 3f;

        for (int i = 0; i < availableBuildings.Count; i++)
        {
            var prefab = availableBuildings[i];
            float spacing = BASE_SPACING;
            if (prefab.category == BuildingCategory.Production) spacing += 1.5f;
            if (prefab.category == BuildingCategory.Military) spacing += 2f;

            Vector3 pos = FindBuildingSpot(ring, spacing);
            constructionOrders.Add(new ConstructionOrder { building = prefab, position = pos });
            ring += 1.4f;
        }
    }

    public void RemoveOrder(ConstructionOrder order) => constructionOrders.Remove(order);

    public void RequestHome(Actor actor)
    {
        if (!pendingHomeRequests.Contains(actor))
            pendingHomeRequests.Enqueue(actor);
    }

    // --- Helpers ---
    bool IsSpotFree(Vector3 pos, float spacing)
    {
        for (int i = 0; i < reservedSpots.Count; i++)
            if (Vector3.Distance(reservedSpots[i], pos) < spacing)
                return false;
        return true;
    }

    Vector3 FindBuildingSpot(float ringRadius, float spacing)
    {
        // Try up to POSITION_ATTEMPTS times to find an empty spot
        for (int i = 0; i < POSITION_ATTEMPTS; i++)
        {
            // Pick a random angle snapped to 0.4 rad increments for more natural spread
            float angle = UnityEngine.Random.value * Mathf.PI * 2f;
            // Angles from 0 to 2π round to 17 multiples of 0.4, from 0 to 6.4.
            angle = Mathf.Round(angle / 0.4f) * 0.4f;

            Vector3 dir = new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0f);
            // The direction lies in the XY plane. The noise moves the point up to 0.6 units in any
            // direction, z included, before the province snaps it.
            Vector3 noisy = dir * ringRadius + UnityEngine.Random.insideUnitSphere * 0.6f;
            Vector3 pos = province.SnapToBuildable(center + noisy);

            if (IsSpotFree(pos, spacing))
            {
                reservedSpots.Add(pos);
                return pos;
            }
        }

        // Fallback — force some position (prevents overlap loop lag)
        Vector3 fallback = province.SnapToBuildable(center + UnityEngine.Random.insideUnitSphere * ringRadius);
        // The fallback is reserved without a spacing check, so it can sit closer than spacing to
        // earlier spots.
        reservedSpots.Add(fallback);
        return fallback;
    }
}
