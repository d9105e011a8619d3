using UnityEngine;

/// <summary>
/// Carries out an actor's stored intent every frame: moves it toward the target, then applies the
/// intent's effect.
/// </summary>
public static class AIActionExecutor
{
    const float ATTACK_COOLDOWN = 1f;
    const float TALK_RANGE = 1f;
    // A drop bobs up to 0.25 around its spot, so it is looked for a little wider than that.
    const float EAT_RANGE = 0.5f;

    // Need changes, per second unless noted.
    const float SLEEP_FATIGUE_RECOVERY = 20f;
    const float EAT_HUNGER_RELIEF = 40f; // per drop eaten
    const float RELAX_STRESS_RELIEF = 5f;
    const float TALK_BOREDOM_RELIEF = 10f;
    const float PLAY_BOREDOM_RELIEF = 5f;

    /// <summary>
    /// A sleeping actor does not move whatever its intent; its "sleepTimer" grows and its fatigue
    /// falls until Actor wakes it. A None intent does nothing.
    /// </summary>
    public static void Execute(Actor actor, AIIntent intent, float dt)
    {
        if (actor.sleeping)
        {
            actor.blackboard.TryGet("sleepTimer", out float sleepTimer);
            actor.blackboard.Set("sleepTimer", sleepTimer + dt);
            actor.needs.fatigue = Mathf.Max(0f, actor.needs.fatigue - SLEEP_FATIGUE_RECOVERY * dt);
            return;
        }

        if (intent.type == AIIntentType.None) return;

        Vector3 target = intent.targetActor != null ? intent.targetActor.position : intent.target;
        // MoveTowards lands exactly on the target when it is within this frame's step.
        actor.position = Vector3.MoveTowards(actor.position, target, actor.currentSpeed * dt);
        bool arrived = actor.position == target;
        Needs needs = actor.needs;

        switch (intent.type)
        {
            case AIIntentType.Attack:
                Attack(actor, intent.targetActor);
                break;

            case AIIntentType.Sleep:
                if (arrived)
                {
                    actor.sleeping = true;
                    actor.blackboard.Set("sleepTimer", 0f);
                    actor.blackboard.Set("sleepDaysRemaining", 1);
                }
                break;

            case AIIntentType.Eat:
                ResourceDropView food = arrived ? AIUtils.NearestDrop(actor.position, EAT_RANGE) : null;
                if (food != null)
                {
                    AIUtils.TakeDrop(food);
                    needs.hunger = Mathf.Max(0f, needs.hunger - EAT_HUNGER_RELIEF);
                }
                break;

            case AIIntentType.Relax:
                needs.stress = Mathf.Max(0f, needs.stress - RELAX_STRESS_RELIEF * dt);
                break;

            case AIIntentType.Talk:
                if (intent.targetActor != null && AIUtils.Distance2D(actor.position, intent.targetActor.position) <= TALK_RANGE)
                    needs.boredom = Mathf.Max(0f, needs.boredom - TALK_BOREDOM_RELIEF * dt);
                break;

            case AIIntentType.Play:
                needs.boredom = Mathf.Max(0f, needs.boredom - PLAY_BOREDOM_RELIEF * dt);
                break;
        }
    }

    /// <summary>
    /// Deals "attack_damage" to a living target within "attack_range", at most once a second per
    /// target.
    /// </summary>
    static void Attack(Actor actor, Actor target)
    {
        if (target == null || target.IsDead) return;
        if (AIUtils.Distance2D(actor.position, target.position) > actor.stats.GetFloat("attack_range")) return;
        if (Time.time - actor.GetLastAttackTime(target) < ATTACK_COOLDOWN) return;

        target.currentHealth -= actor.stats.GetInt("attack_damage");
        actor.SetLastAttackTime(target, Time.time);
    }
}
