using UnityEngine;

/// <summary>
/// Roams to random points within roamRadius of where the actor stands. The roam point is kept on
/// each actor's blackboard, since one instance serves every actor of an asset. When the actor's
/// last intent was not a Wander, another behaviour moved it: it rests, proposing nothing for
/// REST_SECONDS of dt, and then roams from a fresh point around where it stands.
/// </summary>
public class WanderBehavior : AIBehavior
{
    public float roamRadius = 5f;

    // Below CoreBehavior's idle wander (1), so every need of Core's wins.
    const float PRIORITY = 0.5f;
    // A roam point counts as reached within about 0.32 units.
    const float REACHED_SQR = 0.1f;
    // The same figure as BlobBudding's budCooldown.
    const float REST_SECONDS = 3f;

    public override AIIntent? ProposeIntent(Actor actor, float dt)
    {
        if (actor.blackboard.TryGet("intent", out AIIntent last) && last.type != AIIntentType.Wander)
            actor.blackboard.Set("restTimer", REST_SECONDS);

        if (actor.blackboard.TryGet("restTimer", out float rest) && rest > 0f)
        {
            rest -= dt;
            actor.blackboard.Set("restTimer", rest);
            if (rest > 0f) return null;
            // Rested: the old roam point counts as reached, so a fresh one is drawn below.
            actor.blackboard.Set("roamTarget", actor.position);
        }

        if (!actor.blackboard.TryGet("roamTarget", out Vector3 roamTarget) ||
            AIUtils.Distance2DSqr(actor.position, roamTarget) < REACHED_SQR)
        {
            Vector2 offset = Random.insideUnitCircle * roamRadius;
            roamTarget = actor.position + new Vector3(offset.x, offset.y, 0f);
            actor.blackboard.Set("roamTarget", roamTarget);
        }

        return new AIIntent
        {
            type = AIIntentType.Wander,
            target = roamTarget,
            priority = PRIORITY
        };
    }
}
