/*
 * Makes an actor guard the spot where it was first seen, roaming within roamRadius of that centre.
 * It attacks the nearest other-species actor within detectionRange when it is wounded, when a hurt
 * ally of its own species is near, or when its fear-and-stress score minus fatigue exceeds 3. A
 * very tired actor near a threat wanders off at low priority instead. roamCenter, roamTarget and
 * detectionRangeSqr are set on the first call and kept in fields.
 */
using UnityEngine;
using System;

public class DefensiveBehavior : AIBehavior
{
    public float detectionRange = 5f;
    public float attackRange = 1.1f;
    public float roamRadius = 3f;

    private Vector3 roamCenter;
    private Vector3 roamTarget;
    private bool initialized = false;
    private float detectionRangeSqr;
    public override AIIntent? ProposeIntent(Actor actor, float dt)
    {
        if (!initialized)
        {
            roamCenter = actor.position;
            PickNewRoamTarget();
            // Cached once, so later changes to detectionRange are ignored.
            detectionRangeSqr = detectionRange * detectionRange;
            initialized = true;
        }

        Needs needs = actor.needs;
        bool wounded = actor.currentHealth < actor.asset.stats.GetInt("health");

        Actor nearestThreat = null, nearestAlly = null;
        float closestDistSqr = detectionRangeSqr, allyDistSqr = detectionRangeSqr;

        var all = ActorManager.Instance.GetAllActors();
        Vector3 actorPos = actor.position;

        for (int i = 0; i < all.Count; i++)
        {
            Actor other = all[i];
            if (other == actor || other.IsDead) continue;

            // Distance uses x and y only, so z offsets never affect detection.
            float dx = other.position.x - actorPos.x;
            float dy = other.position.y - actorPos.y;
            float distSqr = dx * dx + dy * dy;

            if (distSqr > detectionRangeSqr) continue;

            if (other.species != actor.species)
            {
                if (distSqr < closestDistSqr)
                {
                    closestDistSqr = distSqr;
                    nearestThreat = other;
                }
            }
            else if (other.currentHealth < other.asset.stats.GetInt("health") && distSqr < allyDistSqr)
            {
                allyDistSqr = distSqr;
                nearestAlly = other;
            }
        }

        // Example: fear 50, stress 20 and fatigue 10 give 4 + 1 - 1 = 4. That is above 3, so the
        // actor attacks with priority 9, or 12 if wounded.
        float courage = needs.fear * 0.08f + needs.stress * 0.05f;
        float tired = needs.fatigue * 0.1f;
        float score = courage - tired;

        // This check comes before the attack, so fatigue over 75 overrides even a wounded actor. A
        // new target is rolled on every call while the condition holds.
        if (needs.fatigue > 75f && nearestThreat != null)
        {
            PickNewRoamTarget();
            return new AIIntent
            {
                type = AIIntentType.Wander,
                target = roamTarget,
                priority = 0.2f
            };
        }

        if (nearestThreat != null)
        {
            if (wounded || nearestAlly != null || score > 3f)
            {
                return new AIIntent
                {
                    type = AIIntentType.Attack,
                    target = nearestThreat.position,
                    targetActor = nearestThreat,
                    priority = 5f + (wounded ? 3f : 0f) + score
                };
            }
        }

        // Boredom over 40 re-rolls the roam target on every call.
        if (needs.boredom > 40f)
        {
            PickNewRoamTarget();
        }

        float roamDx = actor.position.x - roamTarget.x;
        float roamDy = actor.position.y - roamTarget.y;
        // A target within 0.5 units (squared 0.25) counts as reached.
        if (roamDx * roamDx + roamDy * roamDy < 0.25f)
        {
            PickNewRoamTarget();
        }

        // Priority rises with boredom: 0.1 at 0 and 0.6 at 50.
        return new AIIntent
        {
            type = AIIntentType.Wander,
            target = roamTarget,
            priority = 0.1f + needs.boredom * 0.01f
        };
    }

    void PickNewRoamTarget()
    {
        roamTarget = roamCenter + new Vector3(
            UnityEngine.Random.Range(-roamRadius, roamRadius),
            UnityEngine.Random.Range(-roamRadius, roamRadius),
            0f
        );
    }
}
