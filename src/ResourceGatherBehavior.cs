using UnityEngine;

/// <summary>
/// Heads for the nearest resource drop in range and picks it up into the actor's inventory; this
/// is how wood reaches NationBehavior and, at the campfire, the province.
/// </summary>
public class ResourceGatherBehavior : AIBehavior
{
    public float detectionRange = 40f;

    // A drop bobs up to 0.25 around its spot, so it is picked up a little wider than that.
    const float PICKUP_RANGE = 0.5f;
    // Above tree chopping's base (4), so the drops of a felled tree are collected first.
    const float PRIORITY = 5f;

    public override AIIntent? ProposeIntent(Actor actor, float dt)
    {
        var drops = ResourceDropManager.Instance.GetAllDrops();
        float bestDist = detectionRange * detectionRange;
        ResourceDropView best = null;

        for (int i = 0; i < drops.Count; i++)
        {
            var drop = drops[i];
            if (drop == null) continue;

            float distSqr = AIUtils.Distance2DSqr(actor.position, drop.transform.position);
            if (distSqr <= bestDist)
            {
                bestDist = distSqr;
                best = drop;
            }
        }

        if (best == null) return null;

        if (bestDist <= PICKUP_RANGE * PICKUP_RANGE)
        {
            ItemAsset item = best.GetItem();
            actor.AddItem(item);
            // Unregistered at once so no one else picks it up before its object is destroyed at
            // the end of the frame.
            ResourceDropManager.Instance.Unregister(best);
            Object.Destroy(best.gameObject);
            AIActivity.Set(actor, "picked up " + item?.displayName);
            return null;
        }

        AIActivity.Set(actor, "gathering resources");
        return new AIIntent
        {
            type = AIIntentType.Wander,
            target = best.transform.position,
            priority = PRIORITY
        };
    }
}
