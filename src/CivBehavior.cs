/*
 * Lets an adult with enough gold buy a home. At most once per CHECK_INTERVAL it checks for a
 * province campfire and HOME_COST gold, walks to the campfire, then pays and asks the city planner
 * for a home. The home_pending flag stops further purchases, and ConstructionWorkerBehavior later
 * stores the built home under home.
 */
using UnityEngine;
using System.Collections.Generic;

public class CivBehavior : AIBehavior
{
    private const int HOME_COST = 5000;
    private float timer;
    private const float CHECK_INTERVAL = 10f;

    public override AIIntent? ProposeIntent(Actor actor, float dt)
    {
        // A non-null "home" entry means a home already exists, and "home_pending" one already paid
        // for, so the actor does nothing more.
        if (actor.IsDead || actor.IsBaby) return null;

        if (actor.blackboard.TryGet("home", out BuildingInstance home))
        {
            if (home != null) return null;
        }
        if (actor.blackboard.TryGet("home_pending", out bool pending) && pending) return null;

        // The field starts at 0, so the first check runs at once. It counts down unscaled dt.
        timer -= dt;
        if (timer > 0f) return null;
        timer = CHECK_INTERVAL;

        Province province = actor.province;
        if (province == null || province.campfire == null) return null;

        ItemAsset goldAsset = AssetManager.Instance.items.Find(i => i.id == "gold");
        if (goldAsset == null) return null;
        
        if (actor.inventory.GetCount(goldAsset) < HOME_COST) return null;

        Vector3 firePos = province.campfire.gameObject.transform.position;

        // 1.5 is compared against a squared distance, so the actor must come within about 1.22
        // units.
        if ((actor.position - firePos).sqrMagnitude > 1.5f)
        {
            AIActivity.Set(actor, "going to buy home");
            return new AIIntent
            {
                type = AIIntentType.Wander,
                target = firePos,
                priority = 8f
            };
        }

        actor.inventory.Remove(goldAsset, HOME_COST);
        province.cityPlanner.RequestHome(actor);
        actor.blackboard.Set("home_pending", true);
        AIActivity.Set(actor, "purchased home");

        return null;
    }
}
