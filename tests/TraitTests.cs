using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class TraitTests
{
    static readonly Vector3 Centre = new Vector3(50f, 50f, 0f);

    /// <summary>
    /// A spawned human is named from the "human" template (an actor without one is "UNKNOWN"), and a
    /// trait added to it changes its own stats only, until it is removed.
    /// </summary>
    [Fact]
    public void ActorsAreNamedFromTheirTemplateAndATraitChangesOnlyItsOwnStats()
    {
        World.Start();
        Actor human = World.Spawn("human", Centre);
        Actor other = World.Spawn("human", Centre);
        NameAsset template = AssetManager.Instance.names.First(n => n.id == "human");
        ActorTraitAsset mega = AssetManager.Instance.actortraits.First(t => t.id == "megahealth");

        Assert.Contains(human.actorName,
            from a in template.group1 from b in template.group2 from c in template.group3 select a + b + c);
        Assert.Equal("UNKNOWN", World.Spawn("sheep", Centre).actorName);

        human.AddTrait(mega);
        human.AddTrait(mega);
        Assert.True(human.HasTrait("megahealth"));
        Assert.Equal(10050, human.stats.GetInt("health"));
        Assert.Equal(50, other.stats.GetInt("health"));
        Assert.Equal(50, human.asset.stats.GetInt("health"));
        Assert.Empty(other.traits);

        human.RemoveTrait(mega);
        human.RemoveTrait(mega);
        Assert.Equal(50, human.stats.GetInt("health"));
        Assert.False(human.HasTrait("megahealth"));
    }

    /// <summary>
    /// An added trait drops its opposites and their stats; a rebuild from the asset drops the added
    /// traits' stats with them.
    /// </summary>
    [Fact]
    public void AnAddedActorTraitDropsItsOppositesAndARebuildTheirStats()
    {
        World.Start();
        Actor human = World.Spawn("human", Centre);
        ActorTraitAsset mega = AssetManager.Instance.actortraits.First(t => t.id == "megahealth");
        ActorTraitAsset frail = new ActorTraitBuilder("frail").AddOpposite("megahealth").Build();

        human.AddTrait(mega);
        human.AddTrait(frail);

        Assert.False(human.HasTrait("megahealth"));
        Assert.True(human.HasTrait("frail"));
        Assert.Equal(50, human.stats.GetInt("health"));

        human.AddTrait(mega);
        human.RebuildTraits();
        Assert.Empty(human.traits);
        Assert.Equal(50, human.stats.GetInt("health"));
    }

    [Fact]
    public void AnAddedSpeciesTraitRemovesItsOppositeFromTheSetAndTheAsset()
    {
        World.Start();
        SpeciesAsset asset = new SpeciesBuilder("test_species").AddTrait("adult_age_18").AddTrait("color_none").Build();
        var species = new Species(asset);

        species.AddTrait(AssetManager.Instance.speciestraits.First(t => t.id == "adult_age_3"));

        Assert.True(species.HasTrait("adult_age_3"));
        Assert.False(species.HasTrait("adult_age_18"));
        Assert.True(species.HasTrait("color_none"));
        Assert.Equal(new[] { "color_none", "adult_age_3" }, asset.traitIds);

        var both = new Species(new SpeciesBuilder("test_opposites").AddTrait("adult_age_18").AddTrait("adult_age_3").Build());
        Assert.Single(both.traits);
        Assert.Single(both.asset.traitIds);
    }

    [Fact]
    public void ErasAdvanceOneAtATimeUpToMythicAndOnlyForSpeciesWithEras()
    {
        World.Start();
        Species humans = SpeciesManager.Instance.GetOrCreate("human_species");
        Species sheep = SpeciesManager.Instance.GetOrCreate("sheep_species");
        var eras = new List<Era>();

        for (int i = 0; i < 5; i++)
        {
            humans.AdvanceEra();
            sheep.AdvanceEra();
            eras.Add(humans.currentEra);
        }

        Assert.Equal(new[] { Era.Tribal, Era.Medieval, Era.Industrial, Era.Mythic, Era.Mythic }, eras);
        Assert.Equal(Era.Primitive, sheep.currentEra);
    }
}
