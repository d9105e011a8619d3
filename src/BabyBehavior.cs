/*
 * Drives baby actors through a fixed order of checks on their needs. Fear and then hunger send the
 * baby toward the parent stored in its blackboard. Fatigue holds it in place, and otherwise it
 * plays or roams around a nearby point. Each branch records an activity label and returns an
 * intent whose priority falls from 10 to 2 down the chain, and actors that are not babies get no
 * intent.
 */
using UnityEngine;

public class BabyBehavior : AIBehavior
{
    /// <summary>
    /// Thresholds on the 0 to 100 need scale at or above which each branch fires.
    /// </summary>
    const float HUNGRY = 60f,
                TIRED  = 65f,
                AFRAID = 40f,
                BORED  = 35f;

    public float roamRadius   = 2f;
    public float followRadius = 5f;
    private Vector3 roamTarget;
    private bool initialized;

    public override AIIntent? ProposeIntent(Actor actor, float dt)
    {
        if (!actor.IsBaby) return null;

        Needs n = actor.needs;

        // If fear is high but the parent is missing, too close or too far, control falls through
        // to the next checks.
        if (n.fear >= AFRAID && TryFollowParent(actor, out var escape, priority: 10f))
        {
            AIActivity.Set(actor, "scared – clinging to parent");
            return escape;
        }

        if (n.hunger >= HUNGRY && TryFollowParent(actor, out var follow, priority: 8f))
        {
            AIActivity.Set(actor, "hungry – staying near parent");
            return follow;
        }

        if (n.fatigue >= TIRED)
        {
            AIActivity.Set(actor, "tired – resting nearby");
            return new AIIntent
            {
                type = AIIntentType.Wander,
                target = actor.position,
                priority = 6f
            };
        }

        // A fresh point is chosen on the first call, or once the baby is within 0.2 units (0.04
        // squared) of the old one. It is drawn around the current position, so the baby drifts
        // over time.
        if (!initialized || (actor.position - roamTarget).sqrMagnitude < .04f)
        {
            roamTarget = actor.position + new Vector3(
                Random.Range(-roamRadius, roamRadius),
                Random.Range(-roamRadius, roamRadius), 0f);
            initialized = true;
        }

        if (n.boredom >= BORED && n.hunger < HUNGRY && n.fatigue < TIRED)
        {
            AIActivity.Set(actor, "playing");
            // While playing, the target is nudged upward by 0.1 to 0.3 every tick, and boredom
            // falls by 10 per second.
            roamTarget.y += Random.Range(0.1f, 0.3f);
            n.boredom    -= dt * 10f;
        }
        else
        {
            AIActivity.Set(actor, "staying close");
        }

        return new AIIntent
        {
            type = AIIntentType.Wander,
            target = roamTarget,
            priority = 2f
        };
    }


    private bool TryFollowParent(Actor actor, out AIIntent intent, float priority)
    {
        intent = default;
        if (!actor.blackboard.TryGet("parent", out Actor parent) || parent == null) return false;

        float sqr = (actor.position - parent.position).sqrMagnitude;
        // The parent is followed only between 1 and followRadius units away, using squared
        // distances; with the default 5, that means squared values above 1 and below 25, and
        // otherwise false is returned.
        if (sqr > 1f && sqr < followRadius * followRadius)
        {
            intent = new AIIntent
            {
                type     = AIIntentType.Wander,
                target   = parent.position,
                priority = priority
            };
            return true;
        }
        return false;
    }
}
