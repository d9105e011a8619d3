/*
 * Runs an actor whose asset id is blobzilla through a fixed priority chain on each call. It
 * attacks the nearest living actor within attackRange; otherwise it stomps once stompTimer reaches
 * stompCooldown; otherwise it approaches or devours the nearest tree; otherwise it wanders to
 * roamTarget. stompTimer, roamTarget and initialized are fields of the behaviour instance, so they
 * persist across calls. Stomp hurts every other living actor within a fixed radius of 3.
 */
using UnityEngine;
using System.Collections.Generic;

public class BlobzillaBehavior : AIBehavior
{
    public float detectionRange = 10f;
    public float attackRange = 2.5f;
    public float stompCooldown = 4f;
    public float roamRadius = 6f;

    float stompTimer;
    Vector3 roamTarget;
    bool initialized;

    public override AIIntent? ProposeIntent(Actor actor, float dt)
    {
        if (actor.asset == null || actor.asset.id != "blobzilla")
            return null;

        dt *= Calenda.TimeScale;
        // The timer advances on every call that passes the id check, including calls that end in
        // an attack. A stomp can therefore fire immediately after an attack ends.
        stompTimer += dt;

        Vector3 position = actor.position;

        // A new target within plus or minus roamRadius on x and y is picked on the first call, or
        // once the actor is within 1 unit of the old target (squared distance below 1).
        if (!initialized || (position - roamTarget).sqrMagnitude < 1f)
        {
            roamTarget = position + new Vector3(
                Random.Range(-roamRadius, roamRadius),
                Random.Range(-roamRadius, roamRadius),
                0f
            );
            initialized = true;
        }

        Actor closestThreat = null;
        // Starting at detectionRange squared (100 for 10) means only actors strictly closer than
        // detectionRange are considered. Any species counts as a threat.
        float closestDistSqr = detectionRange * detectionRange;

        IReadOnlyList<Actor> allActors = ActorManager.Instance.GetAllActors();
        for (int i = 0; i < allActors.Count; i++)
        {
            Actor other = allActors[i];
            if (other == actor || other.IsDead) continue;

            float dSqr = (other.position - position).sqrMagnitude;
            if (dSqr < closestDistSqr)
            {
                closestDistSqr = dSqr;
                closestThreat = other;
            }
        }

        // An attack wins over stomping, so while a target stays within 2.5 units (squared 6.25)
        // the stomp is deferred.
        if (closestThreat != null && closestDistSqr <= attackRange * attackRange)
        {
            AIActivity.Set(actor, "crushing life");
            return new AIIntent { type = AIIntentType.Attack, target = closestThreat.position, targetActor = closestThreat, priority = 500f };
        }

        if (stompTimer >= stompCooldown)
        {
            Stomp(actor);
            stompTimer = 0f;
            return null;
        }

        TreeInstance tree = TreeManager.Instance.FindNearestTree(actor, detectionRange);
        if (tree != null)
        {
            if (AIUtils.Distance2DSqr(position, tree.Position) > attackRange * attackRange)
            {
                AIActivity.Set(actor, "oozing toward forest");
                return new AIIntent { type = AIIntentType.CutTree, target = tree.Position, priority = 50f };
            }
            else
            {
                // Within attackRange the tree takes 999999 damage and the actor heals 50, capped
                // at its asset's health stat. No intent is returned on this call.
                TreeManager.Instance.DamageTree(tree.CellPosition, 999999, tree, actor);
                actor.currentHealth = Mathf.Min(actor.asset.stats.GetInt("health"), actor.currentHealth + 50);
                AIActivity.Set(actor, "devouring forest");
                return null;
            }
        }

        AIActivity.Set(actor, "reshaping the world");
        return new AIIntent { type = AIIntentType.Wander, target = roamTarget, priority = 10f };
    }

    private void Stomp(Actor actor)
    {
        Vector3 pos = actor.position;
        float radius = 3f;

        IReadOnlyList<Actor> allActors = ActorManager.Instance.GetAllActors();
        for (int i = 0; i < allActors.Count; i++)
        {
            Actor other = allActors[i];
            if (other == actor || other.IsDead) continue;

            float dSqr = (other.position - pos).sqrMagnitude;
            // The edge is inclusive, so an actor exactly 3 units away is hit. Health drops by 40
            // directly, with no lower bound applied here.
            if (dSqr <= radius * radius)
            {
                other.currentHealth -= 40;
            }
        }

        Debug.Log("[Blobzilla] Ground stomp.");
    }
}
