/*
 * Keeps an actor near the living mate stored in its blackboard under mate. On each call it first
 * attacks the closest other-kind actor within threatDetectionRadius of the mate. Otherwise it
 * returns to the mate when farther than guardRadius, or steps out to innerComfortRadius when
 * closer than that. Failing both, it orbits the mate at guardRadius, aiming at a point that moves
 * with Time.time. Without a living mate it proposes nothing.
 */
using UnityEngine;

public class GuardMate : AIBehavior
{
    // === Settings ===
    public float guardRadius = 3f;
    public float innerComfortRadius = 1.2f;
    public float threatDetectionRadius = 4.5f;
    public float circleSpeed = 0.6f;

    public override AIIntent? ProposeIntent(Actor actor, float dt)
    {
        // Collect guard mate from blackboard
        if (!actor.blackboard.TryGet("mate", out Actor mate) || mate == null || mate.IsDead)
            return null;

        // This is a 2D distance, so height differences don't count toward the guard or comfort
        // radii.
        float distToMate = AIUtils.Distance2D(actor.position, mate.position);

        // === Identify Threat ===
        var threat = FindThreat(actor, mate);

        // === Combat Priority ===
        if (threat != null)
        {
            AIActivity.Set(actor, "guarding " + mate.actorName + " from " + threat.actorName);
            return new AIIntent
            {
                type = AIIntentType.Attack,
                target = threat.position,
                priority = 9f
            };
        }

        // === Mate out of Range or getting too close to mate ===
        if (distToMate > guardRadius)
        {
            AIActivity.Set(actor, "returning to guard " + mate.actorName);
            return new AIIntent
            {
                type = AIIntentType.Wander,
                target = mate.position,
                priority = 6f
            };
        }

        if (distToMate < innerComfortRadius)
        {
            // The guard is pushed out along the mate-to-guard line to exactly innerComfortRadius.
            // If both share a position, normalized yields zero and the target becomes the mate's
            // own position.
            Vector3 step = (actor.position - mate.position).normalized * innerComfortRadius;
            Vector3 target = mate.position + step;

            AIActivity.Set(actor, "giving mate some space");
            return new AIIntent
            {
                type = AIIntentType.Wander,
                target = target,
                priority = 4f
            };
        }
        // === Circling Behavior ===
        Vector3 circlePos = GetCirclePosition(actor, mate);
        AIActivity.Set(actor, "standing guard near " + mate.actorName);

        return new AIIntent
        {
            type = AIIntentType.Wander,
            target = circlePos,
            priority = 2f
        };
    }

    // === Detect Nearby Threat ===
    private Actor FindThreat(Actor guard, Actor mate)
    {
        // Threats are measured from the mate, not the guard. The <= comparison lets a later actor
        // at the same distance replace an earlier one.
        float bestDist = threatDetectionRadius;
        Actor closestThreat = null;

        var allActors = ActorManager.Instance.GetAllActors();
        for (int i = 0; i < allActors.Count; i++)
        {
            Actor other = allActors[i];
            if (other == guard || other == mate || other.IsDead) continue;

            // Skip actors of the guard's own kind
            if (other.asset.id == guard.asset.id) continue;

            float dist = AIUtils.Distance2D(other.position, mate.position);
            if (dist <= bestDist)
            {
                bestDist = dist;
                closestThreat = other;
            }
        }

        return closestThreat;
    }

    // === Calculate Orbit Target ===
    private Vector3 GetCirclePosition(Actor guard, Actor mate)
    {
        // Unique phase for each guard
        float phase = (Time.time * circleSpeed) + (guard.GetHashCode() * 0.01f);
        // The offset has length guardRadius, so the guard aims at a point on a circle of radius 3
        // around the mate. That point advances circleSpeed radians per second.
        Vector3 offset = new Vector3(
            Mathf.Cos(phase),
            Mathf.Sin(phase),
            0f
        ) * guardRadius;

        return mate.position + offset;
    }
}
