/*
 * Picks one intent per call for a non-hivemind actor from its needs, in a fixed order: sleep when
 * tired, eat when hungry and food is near, relax when stressed, talk when bored and someone is
 * near, play, or else wander. The first matching branch wins, so a tired and hungry actor always
 * sleeps. Food and social searches are throttled by Time.time with a small random jitter.
 * roamTarget is reused until the actor comes close to it. A tired actor near its province campfire
 * first moves its resource items into the province inventory.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CoreBehavior : AIBehavior
{
    // === Basic Tuning ===
    public float roamRadius = 5f;
    public float campfireRange = 1.5f;

    // === Need Thresholds ===
    const float HUNGRY = 70f;
    const float TIRED = 80f;
    const float BORED = 50f;
    const float STRESSED = 60f;
    const float SOCIAL = 40f;

    // === Timers and Cache ===
    float nextFoodSearchTime = 0f;
    float nextSocialSearchTime = 0f;
    const float SEARCH_INTERVAL = 1f;

    Vector3 roamTarget;
    bool initialized;

    /// <summary>
    /// This is computed only in Awake, so campfireRange changes made afterwards are not reflected
    /// (1.5 gives 2.25).
    /// </summary>
    float cachedCampfireRangeSqr;

    void Awake()
    {
        cachedCampfireRangeSqr = campfireRange * campfireRange;
    }

    public override AIIntent? ProposeIntent(Actor actor, float dt)
    {
        // Skip hivemind actors
        if (actor.species.HasTrait("hivemind"))
            return null;

        Needs needs = actor.needs;
        Vector3 position = actor.position;

        // === SLEEP ===
        if (needs.fatigue >= TIRED)
        {
            // Without a province campfire, the sleep target is the actor's own position.
            Vector3 campfirePos = position;
            Province province = actor.province;

            if (province != null && province.campfire != null)
            {
                campfirePos = province.campfire.gameObject.transform.position;
                Vector3 diff = position - campfirePos;
                // Offloading happens only within range and only when the actor carries at least
                // one item.
                if (diff.sqrMagnitude <= cachedCampfireRangeSqr &&
                    actor.inventory.Items.Count > 0)
                {
                    OffloadResources(actor, province);
                }
            }

            AIActivity.Set(actor, "exhausted – going to sleep");
            return new AIIntent
            {
                type = AIIntentType.Sleep,
                target = campfirePos,
                priority = 10f
            };
        }

        // === EAT ===
        if (needs.hunger >= HUNGRY && Time.time >= nextFoodSearchTime)
        {
            // A scan runs at most about once every 1.0 to 1.2 s. When it finds no food, the actor
            // falls through to the lower branches until the next scan is allowed.
            nextFoodSearchTime = Time.time + SEARCH_INTERVAL + UnityEngine.Random.Range(0f, 0.2f);
            Vector3? foodPos = FindNearbyFood(actor, position);

            if (foodPos.HasValue)
            {
                AIActivity.Set(actor, "hungry – moving to food");
                return new AIIntent
                {
                    type = AIIntentType.Eat,
                    target = foodPos.Value,
                    priority = 9f
                };
            }
        }

        // === RELAX ===
        if (needs.stress >= STRESSED)
        {
            AIActivity.Set(actor, "stressed – relaxing");
            return new AIIntent
            {
                type = AIIntentType.Relax,
                target = position,
                priority = 8f
            };
        }

        // === SOCIAL ===
        if (needs.boredom >= SOCIAL && Time.time >= nextSocialSearchTime)
        {
            nextSocialSearchTime = Time.time + SEARCH_INTERVAL + UnityEngine.Random.Range(0f, 0.2f);
            Actor other = FindNearbyActor(actor, position, 4f);

            if (other != null)
            {
                AIActivity.Set(actor, "seeking social interaction");
                return new AIIntent
                {
                    type = AIIntentType.Talk,
                    targetActor = other,
                    priority = 7f
                };
            }
        }

        // === PLAY / EXERCISE ===
        if (needs.boredom >= BORED && needs.hunger < HUNGRY && needs.fatigue < TIRED)
        {
            AIActivity.Set(actor, "playing/exercising");
            // A new target is chosen on the first use, or once the actor is within about 0.32
            // units of it (squared 0.1).
            if (!initialized || (position - roamTarget).sqrMagnitude < 0.1f)
            {
                PickNewRoamTarget(position);
            }
            return new AIIntent
            {
                type = AIIntentType.Play,
                target = roamTarget,
                priority = 5f
            };
        }

        // === IDLE WANDER ===
        if (!initialized || (position - roamTarget).sqrMagnitude < 0.1f)
        {
            PickNewRoamTarget(position);
        }

        AIActivity.Set(actor, "wandering idly");
        return new AIIntent
        {
            type = AIIntentType.Wander,
            target = roamTarget,
            priority = 1f
        };
    }

    private void PickNewRoamTarget(Vector3 currentPos)
    {
        float randomX = UnityEngine.Random.Range(-roamRadius, roamRadius);
        float randomY = UnityEngine.Random.Range(-roamRadius, roamRadius);

        roamTarget = currentPos + new Vector3(randomX, randomY, 0f);
        initialized = true;
    }

    private Vector3? FindNearbyFood(Actor actor, Vector3 origin)
    {
        var allDrops = ResourceDropManager.Instance.GetAllDrops();
        // Only drops strictly within 5 units count. Any non-null drop is treated as food,
        // regardless of its type.
        float bestDist = 5f * 5f;
        Vector3? best = null;

        for (int i = 0, count = allDrops.Count; i < count; i++)
        {
            var drop = allDrops[i];
            if (drop == null) continue;

            // Calculate squared distance only (faster than distance)
            float distSqr = (origin - drop.transform.position).sqrMagnitude;
            if (distSqr < bestDist)
            {
                bestDist = distSqr;
                best = drop.transform.position;
            }
        }

        return best;
    }

    private Actor FindNearbyActor(Actor actor, Vector3 origin, float radius)
    {
        var all = ActorManager.Instance.GetAllActors();
        // Only living actors other than the caller and strictly inside the radius qualify; the
        // closest one wins.
        float bestDist = radius * radius;
        Actor best = null;

        for (int i = 0, count = all.Count; i < count; i++)
        {
            Actor other = all[i];
            if (other == actor || other.IsDead) continue;

            float dSqr = (origin - other.position).sqrMagnitude;
            if (dSqr < bestDist)
            {
                bestDist = dSqr;
                best = other;
            }
        }

        return best;
    }
    private void OffloadResources(Actor actor, Province province)
    {
        // Without a province inventory it returns before moving anything or setting the activity.
        if (province.inventory == null) return;

        var provInv = province.inventory;
        var actorInv = actor.inventory;
        var items = actorInv.GetAllItems();

        for (int i = 0, count = items.Count; i < count; i++)
        {
            var stack = items[i];
            // Only Resource stacks move, each with its full amount. Other items stay with the
            // actor.
            if (stack.asset.type == ItemType.Resource)
            {
                provInv.Add(stack.asset, stack.amount);
                actorInv.Remove(stack.asset, stack.amount);
            }
        }
        AIActivity.Set(actor, "offloaded resources at campfire");

    }

}
