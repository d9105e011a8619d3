/*
 * Gathers blobs into a mass. While no mass position is set, a blob may ask the manager to choose a
 * mass at its own position. It needs at least three buds, lust of 40 or more, stress at most 60
 * and fear at most 50, with the manager counting at least 30 blobs. Once a position exists, each
 * blob heads there with priority 100. Within massRange it marks itself "atMass" and asks the
 * manager to try fusing 15 blobs.
 */
using UnityEngine;

public class BlobMass : AIBehavior
{
    public float massRange = 0.7f;
    private const int REQUIRED_BUDS = 3;
    private const int REQUIRED_BLOBS = 30;
    private const int FUSION_COUNT = 15;
    private const float LUST_REQUIRED = 40f;
    private const float STRESS_MAX = 60f;
    private const float FEAR_MAX = 50f;

    public override AIIntent? ProposeIntent(Actor actor, float dt)
    {
        if (!actor.isBlob)
            return null;

        Needs needs = actor.needs;
        Vector3 massPos = ActorManager.BlobMassPosition;
        // The zero vector serves as the marker for no mass chosen yet.
        if (massPos == Vector3.zero)
        {
            actor.blackboard.TryGet("budCount", out int buds);
            if (buds >= REQUIRED_BUDS
                && needs.lust >= LUST_REQUIRED
                && needs.stress <= STRESS_MAX
                && needs.fear <= FEAR_MAX
                && ActorManager.Instance.GetBlobCount() >= REQUIRED_BLOBS)
            {
                ActorManager.Instance.ChooseBlobMass(actor.position, ActorManager.BlobMassType.Mega);
                AIActivity.Set(actor, "calling the mass");
            }
            return null;
        }

        float sqr = (actor.position - massPos).sqrMagnitude;
        if (sqr > massRange * massRange)
        {
            AIActivity.Set(actor, "answering the call");
            // Priority 100 is above every other priority proposed in these files except
            // BlobmegaMass's 200.
            return new AIIntent
            {
                type = AIIntentType.CutTree,
                target = massPos,
                priority = 100f
            };
        }

        actor.blackboard.Set("atMass", true);
        ActorManager.Instance.TryBlobFusion(massPos, massRange, FUSION_COUNT);
        return null;
    }
}
