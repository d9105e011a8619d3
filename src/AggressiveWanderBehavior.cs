/*
 * Proposes an attack on the nearest other actor within detectionRange, and otherwise a slow wander
 * around the spot where the behavior first ran. The roam center is fixed on the first call, and a
 * new random roam point is drawn once the actor comes within half a unit of the current one.
 * Attack intents carry priority 1 and wander intents 0.1.
 */
using UnityEngine;
using System.Linq;

public class AggressiveWanderBehavior : AIBehavior
{
    public  float detectionRange = 5f;
    public  float attackRange    = 1.1f;
    public  float roamRadius     = 4f;

    private Vector3 roamCenter;
    private Vector3 roamTarget;
    private bool    initialized;

    public override AIIntent? ProposeIntent(Actor actor, float dt)
    {
        // Initialization waits for the first proposal because that is when the actor's position is
        // first available here.
        if (!initialized)
        {
            roamCenter = actor.position;
            PickNewRoamTarget();
            initialized = true;
        }

        Actor enemy = FindNearestEnemy(actor);
        if (enemy != null)
        {
            return new AIIntent
            {
                type        = AIIntentType.Attack,
                target      = enemy.position,
                targetActor = enemy,
                priority    = 1f
            };
        }

        if (Vector3.Distance(actor.position, roamTarget) < 0.5f)
            PickNewRoamTarget();

        return new AIIntent
        {
            type     = AIIntentType.Wander,
            target   = roamTarget,
            priority = 0.1f
        };
    }

    private void PickNewRoamTarget()
    {
        // Offsets are uniform on x and y within plus or minus roamRadius, so with the default 4
        // the target lies inside an 8-by-8 square around the center.
        roamTarget = roamCenter + new Vector3(
            Random.Range(-roamRadius, roamRadius),
            Random.Range(-roamRadius, roamRadius),
            0f
        );
    }

    /// <summary>
    /// Every other actor counts as a candidate, with no species check. Sorting by distance and
    /// taking the first within range gives the nearest one inside detectionRange, or null.
    /// </summary>
    private Actor FindNearestEnemy(Actor self)
        => ActorManager.Instance
            .GetAllActors()
            .Where(a => a != self)
            .OrderBy(a => Vector3.Distance(a.position, self.position))
            .FirstOrDefault(a => Vector3.Distance(a.position, self.position) <= detectionRange);
}
