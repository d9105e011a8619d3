/*
 * Simulates one creature through its life stages: egg, baby, adult and dead. It holds the
 * creature's needs, traits, stats and AI. Tick runs every frame with real seconds scaled by
 * Calenda.TimeScale: it refreshes needs and the AI intent at a fixed think interval, executes the
 * current intent on every frame, and then turns health drops into damage and death events.
 * AdvanceOneDay runs once per game day and moves incubation, the sleep countdown, age, growing up
 * and pregnancy forward. Much of the shared state (intent, sleep counters, pregnancy, last attack
 * times, profession) lives in the AIBlackboard under string keys, so a key's name and value type
 * must match wherever it is used.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class Actor
{
    public string actorName;
    public ActorAsset asset;
    public Vector3 position;

    public int currentHealth;
    public float currentSpeed;


    public Gender gender;
    public SizeAsset size;
    public Species species;

    public float nextAITick;
    /// <summary>
    /// Counts down scaled seconds to the next think. It starts at 0, so the first Tick thinks at
    /// once.
    /// </summary>
    private float thinkTimer;
    /// <summary>
    /// Scaled seconds gathered since the last think. It is passed to UpdateNeeds and the AI so
    /// their rates do not depend on frame rate.
    /// </summary>
    private float thinkElapsed;
    private const float THINK_INTERVAL = 0.05f;



    public bool IsEgg { get; private set; }
    public bool isBlob;


    public bool IsDead { get; private set; }
    public bool IsBaby { get; private set; }
    /// <summary>
    /// The first age trait found in this order decides. With none, or with no species, the
    /// threshold is 18 years; for example, adult_age_10 with Age 12 gives true. This is computed
    /// from Age alone and is separate from IsBaby, which changes only in the constructor, GrowUp
    /// and Hatch.
    /// </summary>
    public bool IsAdult {
        get
        {
            if (species != null)
            {
                if (species.HasTrait("adult_immediate")) return true;
                if (species.HasTrait("adult_age_3")) return Age >= 3f;
                if (species.HasTrait("adult_age_10")) return Age >= 10f;
                if (species.HasTrait("adult_age_18")) return Age >= 18f;
                if (species.HasTrait("adult_age_50")) return Age >= 50f;
            }
            return Age >= 18f;
        }
    }
    public float Age { get; private set; }
    public bool swallowmode;

    public Province province;


    public bool sleeping;
    // Events

    public event System.Action OnDeath;
    public event System.Action OnGrownUp;
    public event System.Action<int> OnDamaged;
    private int _lastHealth;
    // Traits
    public HashSet<ActorTraitAsset> traits = new HashSet<ActorTraitAsset>();
    public Stats stats = new Stats();
    // Personality & Mood

    public Inventory inventory { get; private set; } = new Inventory();

    public Needs needs { get; private set; } = new Needs();
    public EmotionState emotion { get; private set; } = new EmotionState();
    public ProfessionAsset profession;

    // Blackboard
    public AIBlackboard blackboard = new AIBlackboard();


    // Pregnancy
    public bool IsPregnant
    {
        get
        {
            // A missing key and a stored false both read as not pregnant.
            return blackboard.TryGet("isPregnant", out bool v) && v;
        }
    }
    public float PregnancyMonths
    {
        get
        {
            return blackboard.TryGet("pregnancyMonths", out float v) ? v : 0f;
        }
        set
        {
            blackboard.Set("pregnancyMonths", value);
        }
    }


    // Children (if any)
    public List<Actor> children = new List<Actor>();

    /// <summary>
    /// Months of incubation left, counted down only in AdvanceOneDay.
    /// </summary>
    private float eggMonthsRemaining;
    public string EggSpeciesId;
    


    /// <summary>
    /// RebuildAI replaces this controller whole whenever the allowed behavior set changes.
    /// </summary>
    private AIController _aiController;

    // --------------------

    public Actor(ActorAsset asset, Vector3 spawnPosition, Gender gender, bool isBaby = false, bool isEgg = false)
    {
        this.asset = asset;
        // Each actor gets its own copy, so AddTrait/RemoveTrait below change only this actor.
        stats = asset.stats.Clone();
        // Takes the first name template whose id matches the asset's template id; FirstOrDefault
        // passes null when none matches.
        actorName = NameGenerator.Generate(AssetManager.Instance.names.FirstOrDefault(n=>n.id == asset.nametemplateid));
        position = spawnPosition;
        IsEgg = isEgg;

        currentSpeed = stats.GetFloat("speed");
        this.gender = gender;
        IsBaby = isBaby;

        isBlob = asset.isblobby;

        // Eggs keep Age 0, have 1 health and cannot move; Hatch later restores speed and health
        // from stats.
        if (IsEgg)
        {
            eggMonthsRemaining = 9f; // total incubation time
            currentHealth = 1;
            currentSpeed = 0;
        }
        else
        {
            // Actors that are not babies start as 18-year-olds, the default adult threshold.
            Age = isBaby ? 0f : 18f;
            currentHealth = stats.GetInt("health"); // max/current
        }
        _lastHealth = currentHealth;

        needs.Reset();
        // Babies start slightly hungry, tired and afraid instead of with the reset values.
        if (isBaby)
        {
            needs.hunger = 20f;
            needs.fatigue = 30f;
            needs.fear = 10f;
        }
        // Runs after IsBaby is set, because RebuildAI filters out adult-only behaviors for babies.
        RebuildAI();
        SpeciesManager.Instance?.RegisterActor(this);
    }

    /// <summary>
    /// Builds a fresh AIController from asset.defaultBehaviors only, dropping AdultOnly behaviors
    /// while IsBaby is true. That is why it runs again whenever IsBaby changes, in GrowUp and
    /// Hatch.
    /// </summary>
    void RebuildAI()
    {
        var source = asset.defaultBehaviors;
        var allowed = new List<AIBehavior>(source.Count);
        for (int i = 0; i < source.Count; i++)
        {
            var b = source[i];
            if (IsBaby && b.AdultOnly) continue; // skip adult-only for babies
            allowed.Add(b);
        }
        _aiController = new AIController(this, allowed);
    }

    /// <summary>
    /// Eggs and dead actors do nothing here. Damage and death are detected by comparing
    /// currentHealth with its value at the end of the previous Tick, so any code may lower
    /// currentHealth directly and the events still fire here.
    /// </summary>
    public void Tick(float deltaTime)
    {
        if (IsDead) return;
        if (IsEgg) return;

        if (sleeping)
        {
            float sleepTimer = blackboard.TryGet("sleepTimer", out float v) ? v : 0f;

            // The actor wakes once sleepTimer reaches 300. Only a Sleep intent is cleared, so an
            // intent of another type set meanwhile survives.
            if (sleepTimer >= 300f)
            {
                sleeping = false;
                blackboard.Set("sleepTimer", 0f);
                if (blackboard.TryGet("intent", out AIIntent wakeIntent) && wakeIntent.type == AIIntentType.Sleep)
                    blackboard.Set("intent", default(AIIntent)); // clear intent → AI re-evaluates next tick
            }
        }

        // All simulation rates use game time. A TimeScale of 0 freezes thinking, though the
        // executor is still called with a zero delta.
        float scaledDelta = deltaTime * Calenda.TimeScale;
        thinkTimer -= scaledDelta;
        thinkElapsed += scaledDelta;
        if (thinkTimer <= 0f)
        {
            // Needs, AI and intent are refreshed at most every 0.05 scaled seconds, by the time
            // passed since the last think; the executor below still runs every frame on the last
            // intent.
            thinkTimer = THINK_INTERVAL;
            UpdateNeeds(thinkElapsed);
            _aiController.Tick(thinkElapsed);
            thinkElapsed = 0f;

            // When the resolver finds nothing, the actor wanders toward its own position at
            // priority 0.5, so an intent always exists after the first think.
            if (!IntentResolver.Resolve(this, out var newIntent) || newIntent.type == AIIntentType.None)
                newIntent = new AIIntent { type = AIIntentType.Wander, target = position, priority = 0.5f };

            blackboard.Set("intent", newIntent);
        }

        if (blackboard.TryGet("intent", out AIIntent intent))
            AIActionExecutor.Execute(this, intent, scaledDelta);


        // For example, _lastHealth 10 and currentHealth 7 raise OnDamaged(3); healing raises
        // nothing.
        if (currentHealth < _lastHealth)
        {
            int damage = _lastHealth - currentHealth;
            OnDamaged?.Invoke(damage);
        }

        _lastHealth = currentHealth;

        // IsDead is set before OnDeath, and the early return at the top stops later Ticks, so
        // death is raised once.
        if (currentHealth <= 0 && !IsDead)
        {
            IsDead = true;
            SpeciesManager.Instance?.UnregisterActor(this);
            OnDeath?.Invoke();
        }
    }
    /// <summary>
    /// Daily update, independent of Tick. An egg only counts down here. A sleeping actor with no
    /// sleepDaysRemaining key returns early and does not age that day.
    /// </summary>
    public void AdvanceOneDay()
    {
        if (IsDead) return;
        if (IsEgg)
        {
            // Incubation lasts 9 * DaysPerMonth days; with 15-day months that is 135 days.
            eggMonthsRemaining -= (1f / Calenda.DaysPerMonth);

            // The egg hatches on the day the count reaches zero, but aging starts only the next
            // day because of the return.
            if (eggMonthsRemaining <= 0){Hatch();}

            return;
        }

        if (sleeping)
        {
            if (!blackboard.TryGet("sleepDaysRemaining", out int vr)) return;

            // For example, 3 days left becomes 2 and is stored with an activity label. When 1
            // becomes 0, WakeUp runs instead and aging continues the same day.
            vr--;

            if (vr <= 0){WakeUp();}
            else
            {
                blackboard.Set("sleepDaysRemaining", vr);
                AIActivity.Set(this, $"sleeping ({vr} days left)");
            }
            
             

            
        }

        // Advance age / growth
        var daysPerYear = Calenda.Months.Length * Calenda.DaysPerMonth;
        // Age is in years: with 8 calendar months one day adds 1/120 year.
        Age += 1f / daysPerYear;

        // Same order and thresholds as IsAdult, checked here through GetTrait.
        float adultAge = 18f;
        if (species != null)
        {
            if (species.GetTrait("adult_immediate") != null) adultAge = 0f;
            else if (species.GetTrait("adult_age_3") != null) adultAge = 3f;
            else if (species.GetTrait("adult_age_10") != null) adultAge = 10f;
            else if (species.GetTrait("adult_age_18") != null) adultAge = 18f;
            else if (species.GetTrait("adult_age_50") != null) adultAge = 50f;
        }
        // Only a baby grows up, so GrowUp and its AI rebuild happen once.
        if (IsBaby && Age >= adultAge)
            GrowUp();

        // With PregnancyLengthMonths at 2, birth comes after 2 * DaysPerMonth daily steps.
        if (IsPregnant)
        {
            PregnancyMonths += (1f / Calenda.DaysPerMonth);
            if (PregnancyMonths >= PregnancyLengthMonths)
                GiveBirth();
        }
    }

    private const float PregnancyLengthMonths = 2f;

    /// <summary>
    /// IsBaby is cleared before RebuildAI so adult-only behaviors are included; listeners are told
    /// only after that.
    /// </summary>
    void GrowUp()
    {
        IsBaby = false;
        RebuildAI();
        OnGrownUp?.Invoke();
    }
    /// <summary>
    /// Spawns a baby of the same asset at the parent's position. The child is recorded and joins
    /// the parent's province only when Spawn returns one, while the pregnancy keys are cleared
    /// either way.
    /// </summary>
    void GiveBirth()
    {
        var child = ActorManager.Instance.Spawn(
            asset.id,
            position,
            true,       // isBaby
            this        // parent
            );
        if (child != null)
            children.Add(child);

        if (province != null && child != null)
        {
            child.province = province;
            province.addActor(child);

        }

        blackboard.Set("isPregnant", false);
        blackboard.Set("pregnancyMonths", 0);
    }
    /// <summary>
    /// Turns the egg into a newborn with full health and speed from stats, and rebuilds the AI as a
    /// baby's.
    /// </summary>
    void Hatch()
    {
        IsEgg = false;
        IsBaby = true;
        Age = 0f;

        currentSpeed = stats.GetFloat("speed");
        currentHealth = stats.GetInt("health");

        RebuildAI();
        AIActivity.Set(this, "hatched");
    }
    /// <summary>
    /// Times are stored per target under a key built from the target's hash code. A target with no
    /// stored time gives -999.
    /// </summary>
    public float GetLastAttackTime(Actor target)
    {
        string key = $"lastAttack_{target.GetHashCode()}";
        return blackboard.TryGet(key, out float time) ? time : -999f;
    }

    public void SetLastAttackTime(Actor target, float time)
    {
        string key = $"lastAttack_{target.GetHashCode()}";
        blackboard.Set(key, time);
    }

    public void AddItem(ItemAsset item, int amount = 1)
    {
        inventory.Add(item, amount);
    }
    /// <summary>
    /// Clears the sleep countdown and any Sleep intent, so the next think picks a new intent.
    /// </summary>
    void WakeUp()
    {
        sleeping = false;
        blackboard.Set("sleepDaysRemaining", 0);

        if (blackboard.TryGet("intent", out AIIntent intent) && intent.type == AIIntentType.Sleep)
            blackboard.Set("intent", default(AIIntent));

        AIActivity.Set(this, "woke up");
    }
    /// <summary>
    /// dt is the scaled time since the last think. Rates per scaled second are: fatigue +0.1,
    /// boredom and adult lust +0.05 (THINK_INTERVAL doubles as that rate), and fear -0.2 down to 0.
    /// Needs stay frozen while the actor is asleep.
    /// </summary>
    void UpdateNeeds(float dt)
    {
        if (IsDead) return;
        if (sleeping) {return;}

        // Fatigue increases slowly over the day
        needs.fatigue += dt * 0.1f; // Set natural increase
        needs.boredom += dt * THINK_INTERVAL;
        // Fear decays slowly if no threats
        needs.fear = Mathf.Max(0f, needs.fear - dt * 0.2f);

        // Stress slowly rises if multiple needs are unmet
        float stressFactor = (needs.hunger * 0.0005f) +
                             (needs.fatigue * 0.0005f) +
                             (needs.fear * 0.001f);
        // For example, hunger 50, fatigue 40 and fear 10 give 0.025 + 0.02 + 0.01 = 0.055 stress
        // per scaled second.
        needs.stress += stressFactor * dt;
        if (IsAdult)
            needs.lust += dt * THINK_INTERVAL;
        else
            needs.lust = 0f;

        // Emotion reads the needs before ClampAll, so it sees them unclamped.
        emotion.UpdateEmotion(needs);
        needs.ClampAll();
    }
    /// <summary>
    /// Takes 2 health for hunger of 90 or more, 1 for fatigue of 90 or more and 1 for stress of 95
    /// or more, then eases fatigue by 10 and stress by 5. The next Tick sees the health loss as
    /// damage, raising OnDamaged and, at 0 or below, death.
    /// </summary>
    void ApplyDailyNeedsEffects()
    {
        // Hunger consequences
        if (needs.hunger >= 90f)
        {
            // small health penalty or inefficiency
            currentHealth = currentHealth - 2;
        }

        // Fatigue consequences
        if (needs.fatigue >= 90f)
        {
            // forced sleep or performance penalty
            currentHealth--;
        }

        // Stress consequences
        if (needs.stress >= 95f)
        {
            // meltdown risk or aggression, etc
            currentHealth--;
        }

        // Optional: wind-down / natural recovery
        needs.fatigue -= 10f;   // rest
        needs.stress -= 5f;     // some recovery
        needs.ClampAll();
    }

    /// <summary>
    /// Only an adult with no province founds a nation.
    /// </summary>
    public void TryFoundNation()
    {
        if (IsAdult && province == null)
        {

            NationManager.Instance.FoundNation(this, "Robin was too lazy to add Nation naming logic");
        }
    }
    /// <summary>
    /// Picks a profession once, uniformly from AssetManager's list, since Random.Range's int upper
    /// bound is exclusive. It stores the profession's id on the blackboard and adds its behaviors
    /// to the current AI controller.
    /// </summary>
    public void AssignProfession()
    {
        if (profession != null) return; // already assigned

        // Randomly pick from available professions
        profession = AssetManager.Instance.professions[Random.Range(0, AssetManager.Instance.professions.Count)];


        if (profession == null) return;

        blackboard.Set("profession", profession.id);

        ApplyProfessionBehaviors();

        AIActivity.Set(this, $"became {profession.name}");
    }

    void ApplyProfessionBehaviors()
    {
        if (_aiController == null || profession == null || profession.behaviors == null) return;

        // Add all profession behaviors to the AI controller
        _aiController.AddBehaviors(profession.behaviors);
    }
    /// <summary>
    /// Resets traits to the asset's list: each current trait is removed with its stats subtracted,
    /// then each known trait id is added and unknown ids are skipped. The final ResolveOpposites
    /// pass is needed because AddTrait removes only the opposites the new trait lists. For example,
    /// if A lists B but B does not list A, adding A then B keeps both until the pass removes B.
    /// </summary>
    public void RebuildTraits()
    {
        // Traits come and go through RemoveTrait and AddTrait, so their stats go and come with them.
        foreach (var t in traits.ToList())
            RemoveTrait(t);
        foreach (var traitId in asset.traitIds)
        {
            var trait = AssetManager.Instance.actortraits.FirstOrDefault(st => st.id == traitId);
            if (trait != null)
                AddTrait(trait);
        }

        // Resolve opposites after all traits added
        ResolveOpposites();
    }
    /// <summary>
    /// Duplicates are ignored, so a trait's stats are added at most once.
    /// </summary>
    public void AddTrait(ActorTraitAsset trait)
    {
        if (traits.Contains(trait)) return;

        traits.Add(trait);

        if (trait.stats != null)
            stats.Add(trait.stats);

        // Opposites are removed through RemoveTrait, so their stats are subtracted too.
        ResolveOpposites(trait);
    }
    public void RemoveTrait(ActorTraitAsset trait)
    {
        // Stats are subtracted only when the trait was present, keeping each add paired with one
        // subtract.
        if (!traits.Remove(trait)) return;

        if (trait.stats != null)
            stats.Subtract(trait.stats);
    }
    void ResolveOpposites()
    {
        // Copied with ToList because ResolveOpposites removes from the set while iterating; a trait
        // already removed removes nothing.
        foreach (var t in traits.ToList())
        {
            if (traits.Contains(t))
                ResolveOpposites(t);
        }
    }
    /// <summary>
    /// The trait being resolved always stays.
    /// </summary>
    void ResolveOpposites(ActorTraitAsset addedTrait)
    {
        if (addedTrait.oppositeTraitIds == null || addedTrait.oppositeTraitIds.Count == 0)
            return;

        foreach (var oppId in addedTrait.oppositeTraitIds)
        {
            // Only the opposites this trait lists go; a trait that lists this one stays unless it is
            // resolved itself.
            var opp = traits.FirstOrDefault(t => t.id == oppId);
            if (opp != null)
                RemoveTrait(opp);
        }
    }

    /// <summary>
    /// Linear search by id; returns null when the trait is absent.
    /// </summary>
    public ActorTraitAsset GetTrait(string traitId)
    {
        return traits.FirstOrDefault(t => t.id == traitId);
    }

    public bool HasTrait(string traitId)
    {
        return GetTrait(traitId) != null;
    }
}
