/*
 * Drives a blob actor that finds the nearest tree within detectionRange, moves toward it, and
 * damages it on a timer once within swallowRange. ProposeIntent returns a CutTree intent only
 * while approaching. Once in range it sets swallowmode, claims the tree through currentChopper,
 * and keeps a per-actor timer in the blackboard under lastSwallowTimer. Fear at or above
 * TOO_AFRAID, or no tree in range, clears swallowmode and proposes nothing.
 */
using UnityEngine;

public class BlobTree : AIBehavior
{
    public float detectionRange = 4f;
    public float swallowRange = 0.5f;
    public int swallowDamage = 2;
    public float swallowCooldown = 1f;

    const float TOO_AFRAID = 70f;

    public override AIIntent? ProposeIntent(Actor actor, float dt)
    {
        dt *= Calenda.TimeScale;
        if (!actor.isBlob)
            return null;

        Needs needs = actor.needs;
        if (needs.fear >= TOO_AFRAID)
        {
            actor.swallowmode = false;
            return null;
        }

        TreeInstance tree = TreeManager.Instance.FindNearestTree(
            actor,
            detectionRange
        );

        if (tree == null)
        {
            actor.swallowmode = false;
            AIActivity.Set(actor, "sloshing around");
            return null;
        }

        float dist = AIUtils.Distance2DSqr(
            actor.position,
            tree.Position
        );

        // The squared comparison avoids a square root; with swallowRange 0.5 the squared distance
        // must be at most 0.25.
        if (dist > swallowRange * swallowRange)
        {
            actor.swallowmode = false;
            // The claim is released only if this actor holds it, so walking away never clears
            // another actor's claim.
            if (tree.currentChopper == actor)
            {
                tree.currentChopper = null;
            }

            AIActivity.Set(actor, "oozing toward tree");
            return new AIIntent
            {
                type = AIIntentType.CutTree,
                target = tree.Position,
                priority = 3f
            };
        }

        tree.currentChopper = actor;
        actor.swallowmode = true;
        AIActivity.Set(actor, "digesting tree");

        float timer;
        // The timer lives in the actor's blackboard, so it carries over between calls and between
        // actors sharing this behaviour.
        actor.blackboard.TryGet("lastSwallowTimer", out timer);
        timer += dt;

        if (timer >= swallowCooldown)
        {
            SwallowTree(tree, actor);

            // Both needs are clamped at zero, so repeated swallows never drive them negative.
            needs.hunger = Mathf.Max(0f, needs.hunger - 2f);
            needs.stress = Mathf.Max(0f, needs.stress - 1f);

            timer = 0f;
        }

        actor.blackboard.Set("lastSwallowTimer", timer);

        return null;
    }

    void SwallowTree(TreeInstance tree, Actor actor)
    {
        if (tree == null)
            return;

        TreeManager.Instance.DamageTree(
            tree.CellPosition,
            swallowDamage,
            tree, actor
        );
    }
}
