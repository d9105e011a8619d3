/*
 * Tests an actor's life through the running world and through direct calls. Most tests start the
 * world, spawn actors and step frames or calendar days, then read needs, the blackboard, position
 * and health. Others build a human with no world running and call the controller, resolver and
 * executor one step at a time, or test Stats and EmotionState alone. A behaviour defined here
 * proposes a fixed intent, so resolver results don't depend on the game's own behaviours.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ActorLifeTests
{
    static readonly Vector3 Centre = new Vector3(50f, 50f, 0f);

    static Actor NewHuman(Vector3 position)
    {
        // Builds the actor straight from the "human" asset instead of spawning it through
        // ActorManager; First throws if no asset has that id.
        return new Actor(AssetManager.Instance.actors.First(a => a.id == "human"), position, Gender.Male);
    }

    /// <summary>
    /// A behaviour of the tests' own that always proposes the same intent (or nothing).
    /// </summary>
    sealed class Proposes : AIBehavior
    {
        /// <summary>
        /// Null when the parameterless constructor is used, so ProposeIntent proposes nothing.
        /// </summary>
        readonly AIIntent? intent;

        public Proposes(AIIntentType type, float priority)
        {
            intent = new AIIntent { type = type, priority = priority };
        }

        public Proposes()
        {
        }

        public override AIIntent? ProposeIntent(Actor actor, float dt) => intent;
    }

    /// <summary>
    /// A spawned human thinks and carries out its intent each frame, its needs and emotion change
    /// by the time passed (a think every few frames counts all of them), and it ages with each calendar day.
    /// </summary>
    [Fact]
    public void SpawnedHumanThinksMovesAndAgesWithTheDays()
    {
        World.Start();
        Actor actor = World.Spawn("human", Centre);
        float fatigue = actor.needs.fatigue;

        EngineHost.RunFrames(60);

        // Over 60 frames fatigue must rise by about 0.1; the range leaves room for float error in
        // the summed steps.
        Assert.InRange(actor.needs.fatigue - fatigue, 0.09f, 0.1001f);
        Assert.True(actor.needs.boredom > 0f);
        Assert.Equal("Calm", actor.emotion.CurrentEmotion);
        Assert.True(actor.blackboard.TryGet("intent", out AIIntent _));
        Assert.NotEqual(Centre, actor.position);

        World.PassDays(1);

        // An age of 18 plus one day, counted as 1/120 of a year, checked to five decimal places.
        Assert.Equal(18f + 1f / 120f, actor.Age, 5);
    }

    [Fact]
    public void TiredActorSleepsInPlaceAndWakesTheNextDay()
    {
        World.Start();
        Actor actor = World.Spawn("human", Centre);
        // Fatigue at its top forces the sleep intent on the very next frame.
        actor.needs.fatigue = 100f;

        EngineHost.RunFrame();

        Assert.True(actor.sleeping);
        Assert.True(actor.blackboard.TryGet("sleepDaysRemaining", out int days) && days == 1);
        Vector3 spot = actor.position;
        EngineHost.RunFrames(30);
        // A wander order given straight to the executor while asleep must leave the actor where it
        // lay.
        AIActionExecutor.Execute(actor, new AIIntent { type = AIIntentType.Wander, target = Vector3.zero }, 1f);
        Assert.Equal(spot, actor.position);
        // The sleep timer must have built up past 0.4 over the 31 frames since the actor fell
        // asleep.
        Assert.True(actor.blackboard.TryGet("sleepTimer", out float timer) && timer > 0.4f);
        Assert.True(actor.blackboard.TryGet("intent", out AIIntent intent) && intent.type == AIIntentType.Sleep);

        // One day ends the sleep and clears the intent back to None.
        actor.AdvanceOneDay();

        Assert.False(actor.sleeping);
        actor.blackboard.TryGet("intent", out intent);
        Assert.Equal(AIIntentType.None, intent.type);
    }

    [Fact]
    public void MatedFemaleGivesBirthToABabyOfHerKindAfterThirtyDays()
    {
        World.Start();
        Actor father = World.Spawn("human", Centre);
        Actor mother = World.Spawn("human", Centre);
        // Both start male and share a spot with enough lust, so the first three frames show that
        // gender alone prevents mating.
        father.gender = mother.gender = Gender.Male;
        mother.position = father.position;
        father.needs.lust = mother.needs.lust = 60f;
        EngineHost.RunFrames(3);
        Assert.False(mother.IsPregnant || father.IsPregnant);

        mother.gender = Gender.Female;
        EngineHost.RunFrames(3);

        Assert.True(mother.IsPregnant);
        Assert.False(father.IsPregnant);
        Assert.True(father.needs.lust < 1f && mother.needs.lust < 1f);
        // Days 1 to 29, so 29 days pass and no child is born yet.
        for (int day = 1; day < 30; day++)
            mother.AdvanceOneDay();
        Assert.Empty(mother.children);

        // The thirtieth day gives birth; the following frame runs before the baby is checked in
        // the actor list.
        mother.AdvanceOneDay();
        EngineHost.RunFrame();

        Actor baby = Assert.Single(mother.children);
        Assert.Contains(baby, ActorManager.Instance.GetAllActors());
        Assert.True(baby.IsBaby);
        Assert.Same(mother.asset, baby.asset);
        Assert.True(baby.blackboard.TryGet("parent", out Actor parent) && parent == mother);
        Assert.False(mother.IsPregnant);
        Assert.Equal(0f, mother.PregnancyMonths);
    }

    /// <summary>
    /// Nine months of 15 days; the float steps of 1/15 leave a sliver, so the egg hatches on day 136.
    /// </summary>
    [Fact]
    public void EggDoesNothingUntilItHatchesAfterNineMonthsThenGrowsUp()
    {
        World.Start();
        Actor egg = ActorManager.Instance.Spawn("sheep", Centre, isEgg: true);

        EngineHost.RunFrames(10);

        Assert.Contains(egg, ActorManager.Instance.GetAllActors());
        Assert.False(egg.blackboard.TryGet("intent", out AIIntent _));
        Assert.Equal(Centre, egg.position);
        // Days 1 to 134 leave the egg unhatched; the two further days reach day 136.
        for (int day = 1; day < 135; day++)
            egg.AdvanceOneDay();
        Assert.True(egg.IsEgg);

        egg.AdvanceOneDay();
        egg.AdvanceOneDay();

        Assert.False(egg.IsEgg);
        EngineHost.RunFrame();
        Assert.Same(egg.asset.sprite, Object.FindObjectOfType<ActorView>().GetComponent<SpriteRenderer>().sprite);
        Assert.True(egg.IsBaby);
        // A freshly hatched sheep starts with 10 health and speed 2.
        Assert.Equal(10, egg.currentHealth);
        Assert.Equal(2f, egg.currentSpeed);
        int grown = 0;
        egg.OnGrownUp += () => grown++;
        // 360 more days grow the baby up, and OnGrownUp must fire only once.
        for (int day = 0; day < 360; day++)
            egg.AdvanceOneDay();
        Assert.False(egg.IsBaby);
        Assert.Equal(1, grown);
    }

    [Fact]
    public void AttackInRangeHitsOnceASecondAndTheVictimDiesOnce()
    {
        World.Start();
        Actor sheep = World.Spawn("sheep", Centre);
        sheep.currentSpeed = 0f;
        int deaths = 0;
        sheep.OnDeath += () => deaths++;
        // Five units away is out of reach: the first attack must leave the sheep at full health of
        // 10.
        Actor attacker = NewHuman(Centre + new Vector3(5f, 0f, 0f));
        var attack = new AIIntent { type = AIIntentType.Attack, targetActor = sheep };

        AIActionExecutor.Execute(attacker, attack, 0.1f);
        Assert.Equal(10, sheep.currentHealth);

        attacker.position = Centre + new Vector3(1f, 0f, 0f);
        AIActionExecutor.Execute(attacker, attack, 0f);
        AIActionExecutor.Execute(attacker, attack, 0f);
        EngineHost.RunFrames(30);
        AIActionExecutor.Execute(attacker, attack, 0f);
        // Two immediate calls and a third after 30 frames land just one hit of 5 between them.
        Assert.Equal(5, sheep.currentHealth);

        EngineHost.RunFrames(31);
        // After 31 more frames the next hit lands and takes the last 5; the extra frames and Tick
        // must not count the death a second time.
        AIActionExecutor.Execute(attacker, attack, 0f);
        EngineHost.RunFrames(2);
        sheep.Tick(1f);

        Assert.True(sheep.IsDead);
        Assert.Equal(1, deaths);
        Assert.DoesNotContain(sheep, ActorManager.Instance.GetAllActors());
    }

    [Fact]
    public void ResolverPicksTheHighestPriorityAndTheEarlierOnATie()
    {
        World.OpenMenu();
        Actor actor = NewHuman(Vector3.zero);
        // A behaviour that proposes nothing leaves the resolver with no intent to choose.
        var controller = new AIController(actor, new List<AIBehavior> { new Proposes() });
        controller.Tick(0f);
        Assert.False(IntentResolver.Resolve(actor, out AIIntent _));

        var behaviors = new List<AIBehavior>
        {
            new Proposes(AIIntentType.Wander, 1f), new Proposes(AIIntentType.Sleep, 5f), new Proposes(AIIntentType.Eat, 5f),
        };
        controller.AddBehaviors(behaviors);
        // The same list is added twice, yet the controller must still hold three proposals, not
        // six.
        controller.AddBehaviors(behaviors);
        controller.Tick(0f);

        Assert.True(IntentResolver.Resolve(actor, out AIIntent chosen));
        // Sleep and Eat tie at 5 and Sleep, listed first, wins.
        Assert.Equal(AIIntentType.Sleep, chosen.type);
        Assert.True(actor.blackboard.TryGet(AIController.ProposalsKey, out List<AIIntent> proposals));
        Assert.Equal(3, proposals.Count);
    }

    [Fact]
    public void ExecutorRelievesTheNeedOfEachIntent()
    {
        World.OpenMenu();
        Actor actor = NewHuman(Vector3.zero);
        Actor friend = NewHuman(Vector3.zero);
        actor.needs.stress = actor.needs.boredom = 50f;

        AIActionExecutor.Execute(actor, new AIIntent { type = AIIntentType.Relax }, 1f);
        AIActionExecutor.Execute(actor, new AIIntent { type = AIIntentType.Play }, 1f);
        // One second each of Relax and Play takes stress and boredom from 50 to 45.
        Assert.Equal(45f, actor.needs.stress);
        Assert.Equal(45f, actor.needs.boredom);

        AIActionExecutor.Execute(actor, new AIIntent { type = AIIntentType.Talk, targetActor = friend }, 1f);
        friend.position = new Vector3(10f, 0f, 0f);
        AIActionExecutor.Execute(actor, new AIIntent { type = AIIntentType.Talk, targetActor = friend }, 1f);

        // The first Talk, with the friend beside it, and the second, with the friend ten units
        // off, together take boredom from 45 to 35 and carry the actor 2 units toward the friend.
        Assert.Equal(35f, actor.needs.boredom);
        Assert.Equal(new Vector3(2f, 0f, 0f), actor.position);
    }

    [Fact]
    public void StatsAddAFloatAndANumberMissingHereStartsFromZero()
    {
        var stats = new Stats();
        stats.Set("speed", 1.5f);
        var bonus = new Stats();
        bonus.Set("speed", 0.5f);
        bonus.Set("armor", 2);

        stats.Add(bonus);

        // Speed sums 1.5 and 0.5; armor is not set in stats, so it counts from 0 and ends at 2.
        Assert.Equal(2f, stats.GetFloat("speed"));
        Assert.Equal(2, stats.GetInt("armor"));
    }

    [Theory]
    [InlineData(0f, 0f, 0f, 0f, 0f, 0f, "Calm")]
    [InlineData(0f, 80f, 0f, 0f, 0f, 0f, "Starving Frenzy")]
    [InlineData(0f, 0f, 0f, 0f, 0f, 50f, "Pulsing Yearning")]
    [InlineData(55f, 0f, 0f, 60f, 0f, 0f, "Racing Terror")]
    [InlineData(0f, 60f, 70f, 0f, 0f, 0f, "Hangry Collapse")]
    [InlineData(0f, 60f, 40f, 0f, 0f, 0f, "Gnawing Voracity")]
    public void EmotionComesFromTheLeadingNeeds(float stress, float hunger, float fatigue, float fear, float boredom,
        float lust, string expected)
    {
        var needs = new Needs { stress = stress, hunger = hunger, fatigue = fatigue, fear = fear, boredom = boredom, lust = lust };
        var emotion = new EmotionState();

        emotion.UpdateEmotion(needs);

        Assert.Equal(expected, emotion.CurrentEmotion);
    }
}
