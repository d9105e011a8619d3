/*
 * Makes an actor that chops for a living find the nearest tree within detectionRange, walk to it
 * with a need-based priority, and damage it every chopCooldown of fatigue-scaled time. Only two
 * kinds of actor qualify: those with neither profession nor province, and those with a province
 * and the lumberjack profession. Freethinkers also skip chopping when fear or fatigue is high.
 * Each chop eases hunger and stress and raises fatigue. The timer is kept in the blackboard under
 * lastChopTimer.
 */
using UnityEngine;

public class ChopTreeBehavior : AIBehavior
{
    public float detectionRange = 4f;
    public float chopRange = 0.5f;
    public int chopDamage = 5;
    public float chopCooldown = 0.4f;

    const float TOO_AFRAID = 50f;
    const float VERY_TIRED = 70f;
    const float HUNGRY = 55f;
    const float STRESSED = 60f;

    public override AIIntent? ProposeIntent(Actor actor, float dt)
    {
        dt *= Calenda.TimeScale;
        Needs needs = actor.needs;

        // Skip if too afraid and Freethinker
        if (needs.fear >= TOO_AFRAID && actor.species.HasTrait("freethinker"))
            return null;

        // An actor with a province but no profession fails both sides and never chops. An actor
        // with a profession but no province fails as well.
        bool choppingForLiving = (actor.profession == null && actor.province == null) || (actor.province != null && actor.profession?.id == "lumberjack");

        if (!choppingForLiving)
            return null;

        // Skip if exhausted and Freethinker
        if (needs.fatigue >= VERY_TIRED && actor.species.HasTrait("freethinker"))
            return null;

        TreeInstance tree = TreeManager.Instance.FindNearestTree(actor, detectionRange);
        if (tree == null)
        {
            AIActivity.Set(actor, "looking for a tree");
            return null;
        }

        float dist = AIUtils.Distance2DSqr(actor.position, tree.Position);

        if (dist > chopRange * chopRange)
        {
            // Move toward tree
            if (tree.currentChopper == actor)
            {
                tree.currentChopper = null;
            }

            AIActivity.Set(actor, "heading to chop a tree");
            return new AIIntent
            {
                type = AIIntentType.CutTree,
                target = tree.Position,
                priority = GetPriority(needs)
            };
        }

        // Close enough to chop
        tree.currentChopper = actor;
        AIActivity.Set(actor, "chopping a tree");

        float timer;
        actor.blackboard.TryGet("lastChopTimer", out timer);

        // At zero fatigue the timer runs at full speed; at Needs.Max it runs at 0.4. At that rate
        // the 0.4 cooldown takes 1 scaled second instead of 0.4.
        float fatigueModifier = Mathf.Lerp(1f, 0.4f, needs.fatigue / Needs.Max);
        timer += dt * fatigueModifier;

        if (timer >= chopCooldown)
        {
            ChopTree(tree, actor);

            needs.hunger = Mathf.Max(0f, needs.hunger - 1.5f);
            needs.stress = Mathf.Max(0f, needs.stress - 0.5f);
            // Fatigue is capped at Needs.Max, while hunger and stress are floored at zero.
            needs.fatigue = Mathf.Min(Needs.Max, needs.fatigue + 1f);

            timer = 0f;
        }

        actor.blackboard.Set("lastChopTimer", timer);
        return null;
    }

    private float GetPriority(Needs needs)
    {
        // Base 4, plus 3 when hungry and 2 when stressed, so the priority ranges from 4 to 9.
        float priority = 4f;
        if (needs.hunger >= HUNGRY) priority += 3f;
        if (needs.stress >= STRESSED) priority += 2f;
        return priority;
    }

    void ChopTree(TreeInstance tree, Actor actor)
    {
        if (tree == null) return;
        TreeManager.Instance.DamageTree(tree.CellPosition, chopDamage, tree, actor);
    }
}
