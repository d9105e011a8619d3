/*
 * Steers an actor with asset id "blobmega" using one pass over all actors. The pass finds the
 * nearest blob at any distance and the nearest non-blob of another species within
 * enemyDetectRange. The checks then run in a fixed order. It attacks a close enough enemy while a
 * blob exists, or moves back toward a nearest blob that is too far away. Failing those, it walks
 * to and destroys the nearest tree within 4 units, or else idles toward the nearest blob.
 * Destroying a tree also resets several of its needs.
 */
using UnityEngine;
using System.Linq;

public class BlobmegaPrime : AIBehavior
{
    public float blobGuardRange   = 4f,
                 enemyDetectRange = 5f,
                 treeRange        = 1.2f;

    /// <summary>
    /// Cast to int when passed to DamageTree, giving 9999.
    /// </summary>
    private const float TREE_PUNCH_DAMAGE = 9999f;

    public override AIIntent? ProposeIntent(Actor actor, float dt)
    {
        if (actor.asset == null || actor.asset.id != "blobmega") return null;

        Vector3  selfPos = actor.position;
        Needs    needs   = actor.needs;

        Actor closestBlob  = null;
        Actor closestEnemy = null;

        float blobSqr  = blobGuardRange   * blobGuardRange;
        float enemySqr = enemyDetectRange * enemyDetectRange;

        float minBlob  = float.MaxValue;
        float minEnemy = float.MaxValue;

        var all = ActorManager.Instance.GetAllActors();
        for (int i = 0; i < all.Count; i++)
        {
            Actor other = all[i];
            if (other == actor || other.IsDead) continue;

            // All comparisons below use squared distances, so no square roots are taken.
            float sqr = (other.position - selfPos).sqrMagnitude;

            if (other.isBlob)
            {
                if (sqr < minBlob) { minBlob = sqr; closestBlob = other; }
            }
            else if (other.species != actor.species && sqr < minEnemy && sqr <= enemySqr)
            {
                minEnemy = sqr; closestEnemy = other;
            }
        }

        // minEnemy is a squared distance compared with 1.5 times blobGuardRange squared; with the
        // default 4 that is 24, about 4.9 units. Detection already caps enemies at 25 squared (5
        // units), so only those inside the tighter bound trigger defense. With no blob found,
        // enemies are ignored.
        if (closestEnemy != null && closestBlob != null && minEnemy < blobSqr * 1.5f)
        {
            AIActivity.Set(actor, "defending the swarm");
            return new AIIntent
            {
                type        = AIIntentType.Attack,
                target      = closestEnemy.position,
                targetActor = closestEnemy,
                priority    = 20f
            };
        }

        // Returns toward the nearest blob when it is farther than 0.5 times blobGuardRange
        // squared; with 4 that is 8, about 2.83 units.
        if (closestBlob != null && minBlob > blobSqr * .5f)
        {
            AIActivity.Set(actor, "guarding blobs");
            return new AIIntent
            {
                type     = AIIntentType.CutTree,
                target   = closestBlob.position,
                priority = 10f
            };
        }

        // Reached only when no blob exists, or when the nearest blob is within guard distance and
        // no qualifying enemy is near.
        TreeInstance tree = TreeManager.Instance.FindNearestTree(actor, detectionRange: 4f);

        if (tree != null)
        {
            float distSqr = AIUtils.Distance2DSqr(selfPos, tree.Position);

            if (distSqr > treeRange * treeRange)
            {
                AIActivity.Set(actor, "stomping toward tree");
                return new AIIntent
                {
                    type     = AIIntentType.CutTree,
                    target   = tree.Position,
                    priority = 5f
                };
            }

            // Damage is dealt directly on the tick the actor is within treeRange rather than
            // through an intent, and that tick returns null.
            TreeManager.Instance.DamageTree(
                tree.CellPosition,
                (int)TREE_PUNCH_DAMAGE,
                tree,
                actor: actor
            );

            needs.hunger  = 0f;
            needs.stress  = 0f;
            // Fatigue drops by 30 but not below 0, while hunger, stress and fear are wiped.
            needs.fatigue = Mathf.Max(0f, needs.fatigue - 30f);
            needs.fear    = 0f;

            AIActivity.Set(actor, "obliterating tree");
            return null;
        }

        if (closestBlob != null)
        {
            return new AIIntent
            {
                type     = AIIntentType.Wander,
                target   = closestBlob.position,
                priority = 2f
            };
        }

        return null;
    }
}
