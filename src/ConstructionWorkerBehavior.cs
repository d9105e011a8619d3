/*
 * Has a worker take its province's first construction order, walk to the order's position and
 * build it on arrival. Building spends each listed resource from the province inventory, spawns
 * the building at the tilemap cell for that position, and pays the worker 1500 gold. It also
 * records the building as the requester's home for home orders, then removes the order. current
 * keeps the chosen order across calls so the worker sticks to one target.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public sealed class ConstructionWorkerBehavior : AIBehavior
{
    /// <summary>
    /// Null means no order has been chosen yet, or the last one was just built.
    /// </summary>
    private ConstructionOrder? current;

    public override AIIntent? ProposeIntent(Actor actor, float dt)
    {
        Province province = actor.province;

        if (province == null || province.cityPlanner == null)
            return null;

        var orders = province.cityPlanner.Orders;

        if (orders.Count == 0)
            return null;

        // Takes the first order and keeps it until it is built, or until it is no longer among this
        // province's orders (built by another worker, or another province's).
        if (!current.HasValue || !orders.Contains(current.Value))
            current = orders[0];

        ConstructionOrder order = current.Value;
        Vector3 target = order.position;

        Vector3 delta = actor.position - target;

        // The worker builds once within about 0.63 units (squared distance below 0.4). Until then
        // a CutTree intent serves as the movement request.
        if (delta.sqrMagnitude < 0.4f)
        {
            Build(actor, province, order);
            // Clearing current makes the next call pick orders[0] afresh.
            current = null;
            return null;
        }

        return new AIIntent
        {
            type = AIIntentType.CutTree,
            target = target,
            priority = 8f
        };
    }

    private void Build(
        Actor actor,
        Province province,
        ConstructionOrder order
    )
    {
        BuildingAsset asset = order.building;

        // ---------------------------------
        // Consume construction resources
        // ---------------------------------

        for (int i = 0; i < asset.resourcesToBuild.Count; i++)
        {
            var cost = asset.resourcesToBuild[i];

            ItemAsset item =
                AssetManager.Instance.items.Find(
                    it => it.id == cost.id
                );

            // The amount is removed from the province inventory; the worker's own inventory is not
            // touched.
            province.inventory.Remove(
                item,
                cost.amount
            );
        }

        // ---------------------------------
        // Convert world position -> cell
        // ---------------------------------

        Vector3Int cell =
            MapGen.MapBox.instance.tilemap
                .WorldToCell(order.position);

        // ---------------------------------
        // Spawn building
        // ---------------------------------

        BuildingInstance instance =
            BuildingManager.Instance.SpawnBuilding(
                asset,
                cell,
                MapGen.MapBox.instance.tilemap,
                null
            );

        ItemAsset gold = AssetManager.Instance.items.Find(i => i.id == "gold");
        if (gold != null)
        {
            actor.inventory.Add(gold, 1500);
        }

        // Only home orders with a requester set "home", which ends CivBehavior for that actor.
        if (order.requester != null && order.building.category == BuildingCategory.Home)
        {
            order.requester.blackboard.Set("home", instance);
        }

        // The order is removed last, so it stays in Orders until the building has been spawned.
        province.cityPlanner.RemoveOrder(order);
    }
}
