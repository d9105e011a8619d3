/*
 * Runs the same convergence for actors whose asset id is "blobmega". Once the manager counts 15
 * mega blobs, the first one to run stores its own position as the convergence point. All of them
 * then walk there with priority 200, and those within massRange ask the manager to fuse 15 megas.
 */
using UnityEngine;

public class BlobmegaMass : AIBehavior
{
    public float massRange = 1.2f;

    private const int REQUIRED_MEGAS = 15;

    public override AIIntent? ProposeIntent(Actor actor, float dt)
    {
        if (actor.asset == null || actor.asset.id != "blobmega") return null;

        Vector3 pos = ActorManager.BlobmegaMassPosition;

        // A zero position is the unset marker, and the first mega to run after the count is met
        // writes its own spot directly.
        if (pos == Vector3.zero)
        {
            if (ActorManager.Instance.GetMegaBlobCount() >= REQUIRED_MEGAS)
            {
                ActorManager.BlobmegaMassPosition = actor.position;
                AIActivity.Set(actor, "calling mega convergence");
            }
            return null;
        }

        // Squared distances avoid a square root, so the default range of 1.2 is compared against
        // 1.44.
        float sqr = (actor.position - pos).sqrMagnitude;
        if (sqr > massRange * massRange)
        {
            return new AIIntent
            {
                type     = AIIntentType.CutTree,
                target   = pos,
                priority = 200f
            };
        }

        ActorManager.Instance.TryBlobmegaFusion(pos, massRange, REQUIRED_MEGAS);
        return null;
    }
}
