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
        ResourceDropView best = AIUtils.NearestDrop(actor.position, detectionRange);
        if (best == null) return null;

        if (AIUtils.Distance2DSqr(actor.position, best.transform.position) <= PICKUP_RANGE * PICKUP_RANGE)
        {
            ItemAsset item = best.GetItem();
            actor.AddItem(item);
            AIUtils.TakeDrop(best);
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
