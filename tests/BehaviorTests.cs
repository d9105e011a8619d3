/*
 * Asks single behaviours for their intent on actors placed in the running world. Each test places
 * the actors along a line through Place, calls ProposeIntent directly, then moves actors or
 * changes health, fear or the blackboard and asks again. The results bracket each behaviour's
 * ranges and thresholds without running the AI loop.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The behaviours no actor asset carries, each asked for its intent on actors spawned in the world.
/// </summary>
public class BehaviorTests
{
    static readonly Vector3 Centre = new Vector3(50f, 50f, 0f);

    /// <summary>
    /// A point x units along the positive x axis from Centre.
    /// </summary>
    static Vector3 Right(float x) => Centre + new Vector3(x, 0f, 0f);

    /// <summary>
    /// Spawns the actors along a line from the centre and lists them in one frame, before any of them moves.
    /// </summary>
    static Actor[] Place(params (string id, float x)[] actors)
    {
        World.Start();
        Actor[] placed = actors.Select(a => ActorManager.Instance.Spawn(a.id, Right(a.x))).ToArray();
        EngineHost.RunFrame();
        return placed;
    }

    /// <summary>
    /// DefensiveBehavior attacks a threat of another species in range only when wounded, else wanders.
    /// </summary>
    [Fact]
    public void DefensiveActorAttacksAThreatOfAnotherSpeciesWhenWounded()
    {
        Actor[] actors = Place(("human", 0f), ("human", 2f), ("sheep", 8f));
        Actor guard = actors[0], sheep = actors[2];
        var defensive = new DefensiveBehavior();
        // At 40 health the guard counts as wounded; the sheep at 8 units is still out of range, so
        // it wanders.
        guard.currentHealth = 40;

        Assert.Equal(AIIntentType.Wander, defensive.ProposeIntent(guard, 0f).Value.type);

        sheep.position = Right(3f);
        AIIntent attack = defensive.ProposeIntent(guard, 0f).Value;
        Assert.Equal(AIIntentType.Attack, attack.type);
        Assert.Same(sheep, attack.targetActor);

        // At 50 health it no longer counts as wounded, so the cut-off lies between 40 and 50.
        guard.currentHealth = 50;
        Assert.Equal(AIIntentType.Wander, defensive.ProposeIntent(guard, 0f).Value.type);
    }

    [Fact]
    public void AggressiveWandererAttacksTheNearestActorInRange()
    {
        Actor[] actors = Place(("sheep", 0f), ("human", 4f), ("sheep", 2f));
        var aggressive = new AggressiveWanderBehavior();

        // The sheep 2 units away is chosen over the human at 4, even though it is of the
        // attacker's own species.
        Assert.Same(actors[2], aggressive.ProposeIntent(actors[0], 0f).Value.targetActor);

        actors[2].position = Right(10f);
        // With the near sheep moved to 10, the human at 4 is the only actor in range, so the range
        // lies between 4 and 10 units.
        AIIntent attack = aggressive.ProposeIntent(actors[0], 0f).Value;
        Assert.Equal(AIIntentType.Attack, attack.type);
        Assert.Same(actors[1], attack.targetActor);

        actors[1].position = Right(-10f);
        Assert.Equal(AIIntentType.Wander, aggressive.ProposeIntent(actors[0], 0f).Value.type);
    }

    [Fact]
    public void GuardAttacksAThreatNearItsMateAndReturnsWhenFar()
    {
        Actor[] actors = Place(("human", 0f), ("human", 2f), ("sheep", 5f));
        Actor guard = actors[0], mate = actors[1], sheep = actors[2];
        var guardMate = new GuardMate();

        // Without a "mate" entry on the blackboard the behaviour proposes nothing.
        Assert.Null(guardMate.ProposeIntent(guard, 0f));

        guard.blackboard.Set("mate", mate);
        // The sheep stands 3 units from the mate, near enough to be attacked.
        AIIntent attack = guardMate.ProposeIntent(guard, 0f).Value;
        Assert.Equal(AIIntentType.Attack, attack.type);
        Assert.Equal(sheep.position, attack.target);

        sheep.position = Right(20f);
        guard.position = Right(-5f);
        // Now 7 units from its mate with no threat near, the guard wanders back toward the mate's
        // position.
        AIIntent back = guardMate.ProposeIntent(guard, 0f).Value;
        Assert.Equal(AIIntentType.Wander, back.type);
        Assert.Equal(mate.position, back.target);
    }

    [Fact]
    public void AfraidBabyFollowsItsParentWithinReach()
    {
        Actor parent = Place(("human", 0f))[0];
        Actor baby = ActorManager.Instance.Spawn("human", Right(3f), isBaby: true, parent: parent);
        var babyBehavior = new BabyBehavior();
        baby.needs.Reset();
        baby.needs.fear = 50f;

        // The parent is not a baby, so it gets no proposal.
        Assert.Null(babyBehavior.ProposeIntent(parent, 0f));
        AIIntent follow = babyBehavior.ProposeIntent(baby, 0f).Value;
        Assert.Equal(parent.position, follow.target);
        // Afraid and 3 units from the parent, the baby follows with priority 10.
        Assert.Equal(10f, follow.priority);

        baby.position = Right(8f);
        // Moving it to 8 units away, or taking its fear to 0, drops the priority to 2.
        Assert.Equal(2f, babyBehavior.ProposeIntent(baby, 0f).Value.priority);
        baby.position = Right(3f);
        baby.needs.fear = 0f;
        Assert.Equal(2f, babyBehavior.ProposeIntent(baby, 0f).Value.priority);
    }
}
