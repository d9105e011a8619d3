/*
 * Scans every actor from ActorManager on each call, keeps the closest one of another asset by
 * squared 2D distance, and aims a Wander intent directly away from it.
 */
using UnityEngine;

/// <summary>
/// Flees from the nearest living actor of another kind within the "vision_range" stat; otherwise
/// proposes nothing.
/// </summary>
public class SheepBehavior : AIBehavior
{
    const float FLEE_DISTANCE = 3f;
    // Above WanderBehavior (0.5), so fleeing wins over roaming.
    const float PRIORITY = 5f;

    public override AIIntent? ProposeIntent(Actor actor, float dt)
    {
        float vision = actor.stats.GetFloat("vision_range");
        var all = ActorManager.Instance.GetAllActors();
        // Squared so candidates compare without a square root: a vision of 4 gives a bound of 16.
        float bestDist = vision * vision;
        Actor threat = null;

        for (int i = 0; i < all.Count; i++)
        {
            Actor other = all[i];
            if (other == actor || other.IsDead || other.asset == actor.asset) continue;

            float distSqr = AIUtils.Distance2DSqr(actor.position, other.position);
            // Using <= lets a later actor at the same distance replace an earlier one.
            if (distSqr <= bestDist)
            {
                bestDist = distSqr;
                threat = other;
            }
        }

        if (threat == null) return null;

        Vector3 away = actor.position - threat.position;
        // Flattened to the plane; a threat on the very same spot gives a zero vector, so the
        // target is the actor's own position.
        away.z = 0f;

        AIActivity.Set(actor, "fleeing from " + threat.actorName);
        return new AIIntent
        {
            type = AIIntentType.Wander,
            target = actor.position + away.normalized * FLEE_DISTANCE,
            priority = PRIORITY
        };
    }
}
