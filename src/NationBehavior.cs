/*
 * Every CHECK_COOLDOWN seconds, an adult either heads for a stored missionary_target or, when
 * provinceless with enough wood, settles. Settling means joining the closest province within
 * JOIN_RADIUS if its nation shares the actor's species, or else founding a new nation. Both
 * settling paths spend REQUIRED_WOOD_TO_FOUND wood. The timer is a field of the behaviour
 * instance, so it persists across calls.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public class NationBehavior : AIBehavior
{
    private const int REQUIRED_WOOD_TO_FOUND = 2;
    private const int REQUIRED_WOOD_FOR_MISSIONARY = 2000;
    private const float CHECK_COOLDOWN = 5f;
    private const float JOIN_RADIUS = 50f;
    private const float MISSIONARY_CHANCE = 0.05f;

    private float timer;

    public override AIIntent? ProposeIntent(Actor actor, float dt)
    {
        // The timer starts at 0, so the first call checks at once. The cooldown is reset before
        // the dead or baby test, so those calls still consume a check.
        timer -= dt;
        if (timer > 0f) return null;
        timer = CHECK_COOLDOWN;

        if (actor.IsDead || actor.IsBaby) return null;

        // === 1) MISSIONARY MODE ===
        if (actor.blackboard.TryGet("missionary_target", out Vector3 targetPos))
        {
            AIActivity.Set(actor, "missionary – moving to new province site");

            return new AIIntent
            {
                type = AIIntentType.CutTree,
                target = targetPos,
                priority = 9f
            };
        }

        // === 2) JOIN NEARBY NATION IF HOMELESS ===
        if (actor.province == null && HasEnoughWood(actor, REQUIRED_WOOD_TO_FOUND))
        {
            Province nearby = FindNearbyProvince(actor, JOIN_RADIUS);
            // The nearest province is chosen before species is compared. A closer province of
            // another species therefore leads to founding even when a matching one lies farther
            // away.
            if (nearby != null && actor.species == nearby.nation.species)
            {
                actor.province = nearby;
                nearby.addActor(actor);
                actor.AssignProfession();
                AIActivity.Set(actor, "joining nearby nation " + nearby.nation.name);
                ConsumeWood(actor, REQUIRED_WOOD_TO_FOUND);
                return null;
            }
            else
            {
                // The wood is spent before TryFoundNation runs.
                ConsumeWood(actor, REQUIRED_WOOD_TO_FOUND);
                // === 3) FOUND NEW NATION ===
                actor.TryFoundNation();
                AIActivity.Set(actor, "founding a new nation");
                return null;
            }

        }

        return null;
    }

    private bool HasEnoughWood(Actor actor, int amount)
    {
        var wood = AssetManager.Instance.items.FirstOrDefault(i => i.id == "wood");
        if (wood == null) return false;
        // Returns false when no wood asset is defined, so provinceless actors then never settle.
        return actor.inventory.GetCount(wood) >= amount;
    }

    private void ConsumeWood(Actor actor, int amount)
    {
        var wood = AssetManager.Instance.items.FirstOrDefault(i => i.id == "wood");
        if (wood == null) return;
        actor.inventory.Remove(wood, amount);
    }

    private Province FindNearbyProvince(Actor actor, float radius)
    {
        Province closest = null;
        // Distances are compared squared: a radius of 50 gives 2500. Each province's position is
        // its centre tile's world centre on the nation tilemap.
        float bestDist = radius * radius;

        foreach (var nation in NationManager.Instance.nations)
        {
            foreach (var prov in nation.provinces)
            {
                Vector3Int tile = prov.GetCenterTile();
                Vector3 loc = NationGrid.Instance.nationTilemap.GetCellCenterWorld(tile);

                float sqrDist = (actor.position - loc).sqrMagnitude;
                if (sqrDist < bestDist)
                {
                    bestDist = sqrDist;
                    closest = prov;
                }
            }
        }

        return closest;
    }

    private Vector3Int FindFarTile(Province origin)
    {
        // Random far tile for missionary outpost
        Vector3Int offset = new Vector3Int(
            UnityEngine.Random.Range(20, 40) * (UnityEngine.Random.value < 0.5f ? 1 : -1),
            UnityEngine.Random.Range(20, 40) * (UnityEngine.Random.value < 0.5f ? 1 : -1),
            0
        );

        return origin.GetCenterTile() + offset;
    }
}
