using UnityEngine;

/// <summary>
/// With enough lust, heads for the nearest adult partner of the same asset and the other gender;
/// within reach the female becomes pregnant and both partners' lust resets.
/// </summary>
public class ReproduceBehavior : AIBehavior
{
    public float detectionRange = 6f;

    const float LUST_NEEDED = 50f;
    const float MATE_RANGE = 1f;
    // Above CoreBehavior's play (5) and below its talk, relax, eat and sleep.
    const float PRIORITY = 6f;

    public override AIIntent? ProposeIntent(Actor actor, float dt)
    {
        if (actor.IsPregnant || actor.needs.lust < LUST_NEEDED) return null;

        Actor partner = FindPartner(actor);
        if (partner == null) return null;

        if (AIUtils.Distance2D(actor.position, partner.position) <= MATE_RANGE)
        {
            Actor female = actor.gender == Gender.Female ? actor : partner;
            female.blackboard.Set("isPregnant", true);
            female.blackboard.Set("pregnancyMonths", 0f);
            actor.needs.lust = 0f;
            partner.needs.lust = 0f;
            AIActivity.Set(actor, "mating with " + partner.actorName);
            return null;
        }

        AIActivity.Set(actor, "courting " + partner.actorName);
        return new AIIntent
        {
            type = AIIntentType.Wander,
            target = partner.position,
            targetActor = partner,
            priority = PRIORITY
        };
    }

    private Actor FindPartner(Actor actor)
    {
        var all = ActorManager.Instance.GetAllActors();
        float bestDist = detectionRange * detectionRange;
        Actor best = null;

        for (int i = 0; i < all.Count; i++)
        {
            Actor other = all[i];
            if (other == actor || other.IsDead || !other.IsAdult || other.IsPregnant) continue;
            if (other.asset != actor.asset || other.gender == actor.gender) continue;

            float distSqr = AIUtils.Distance2DSqr(actor.position, other.position);
            if (distSqr <= bestDist)
            {
                bestDist = distSqr;
                best = other;
            }
        }

        return best;
    }
}
