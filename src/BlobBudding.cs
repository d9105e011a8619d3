/*
 * Lets a blob whose lust is full spawn a baby of its own asset beside itself once lust has stayed
 * full for budCooldown seconds. The timer lives in the actor's blackboard under "lastBudTimer" and
 * is zeroed after each bud. The behavior never returns an intent, so it acts only through side
 * effects.
 */
using UnityEngine;

public class BlobBudding : AIBehavior
{
    public float budCooldown = 3f;
    public float spawnOffset = 0.4f;
    private const float MAX_LUST = 100f;

    public override AIIntent? ProposeIntent(Actor actor, float dt)
    {
        if (!actor.isBlob) return null;
        // Lust below full restarts the cooldown.
        if (actor.needs.lust < MAX_LUST)
        {
            actor.blackboard.Set("lastBudTimer", 0f);
            return null;
        }

        // A missing key leaves timer at 0, so the first full-lust tick starts counting from dt.
        actor.blackboard.TryGet("lastBudTimer", out float timer);
        timer += dt;

        if (timer < budCooldown)
        {
            actor.blackboard.Set("lastBudTimer", timer);
            AIActivity.Set(actor, "swelling ominously");
            return null;
        }

        Bud(actor);
        actor.blackboard.Set("lastBudTimer", 0f);
        return null;
    }

    private void Bud(Actor actor)
    {
        Vector2 jitter = Random.insideUnitCircle * spawnOffset;
        Vector3 spawnPos = actor.position + new Vector3(jitter.x, jitter.y, 0f);

        Actor child = ActorManager.Instance.Spawn(
            actor.asset.id,
            spawnPos,
            isBaby: true,
            parent: actor
        );

        // Budding spends all lust and adds 10 fatigue and 5 stress, capped at 100; fatigue 95
        // becomes 100.
        actor.needs.lust     = 0f;
        actor.needs.fatigue  = Mathf.Min(MAX_LUST, actor.needs.fatigue + 10f);
        actor.needs.stress   = Mathf.Min(MAX_LUST, actor.needs.stress  + 5f);
        AIActivity.Set(actor, "budding");

        // budCount is the tally that BlobMass reads to decide whether this blob may call a mass.
        actor.blackboard.TryGet("budCount", out int count);
        actor.blackboard.Set("budCount", count + 1);

        // Only a child that Spawn actually returned gets the extra nudge of up to 0.2 units.
        if (child != null)
        {
            Vector2 jitter2 = Random.insideUnitCircle * 0.2f;
            child.position += new Vector3(jitter2.x, jitter2.y, 0f);
        }
    }

}
