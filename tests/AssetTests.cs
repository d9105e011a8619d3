/*
 * Checks the data that the asset builders produce. One test builds the menu scene twice and
 * cross-checks the ids that the registered libraries refer to. The rest call single builders, the
 * name generator and Inventory directly and check clamping, hex colour parsing, de-duplication and
 * counts.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AssetTests
{
    /// <summary>
    /// AssetManager registers each library once, however many times the scene is built, and the
    /// builders fill the assets the libraries hold: every id they name is registered.
    /// </summary>
    [Fact]
    public void RegisteredAssetsAreFilledByTheirBuildersAndRegisteredOnce()
    {
        World.OpenMenu();
        int actorCount = AssetManager.Instance.actors.Count;
        // The second build must not register the libraries again, so the actor count stays the
        // same.
        World.OpenMenu();
        AssetManager assets = AssetManager.Instance;

        Assert.Equal(actorCount, assets.actors.Count);
        Assert.Equal(assets.actors.Count, assets.actors.Select(a => a.id).Distinct().Count());
        Assert.All(assets.actors, a =>
        {
            Assert.Contains(assets.species, s => s.id == a.speciesAssetId);
            Assert.Contains(assets.sizes, s => s.id == a.sizeid);
            Assert.True(a.stats.GetInt("health") > 0 && a.defaultBehaviors.Count > 0);
        });
        Assert.All(assets.planets, p => Assert.Contains(assets.biomeGroups, g => g.id == p.biomeGroupId));
        Assert.All(assets.species.SelectMany(s => s.traitIds), id => Assert.Contains(assets.speciestraits, t => t.id == id));
        Assert.All(assets.speciestraits, t => Assert.DoesNotContain(t.id, t.oppositeTraitIds));
        // The adult-at-18 trait is expected to list exactly four opposite traits.
        Assert.Equal(4, assets.speciestraits.First(t => t.id == "adult_age_18").oppositeTraitIds.Count);
    }

    [Fact]
    public void RarityIsClampedToOneToTen()
    {
        // A rarity of 15 is clamped to the top of 10.
        Assert.Equal(10, new PlanetBuilder("planet").SetRarity(15).Build().rarity);
    }

    [Theory]
    [InlineData("#FF8000", 1f, 128 / 255f)]
    [InlineData("#GG8000", 0f, 0f)]
    [InlineData("#F80", 0f, 0f)]
    [InlineData("", 0f, 0f)]
    public void SystemColourIsParsedFromHexAndBlackForBadText(string hex, float red, float green)
    {
        Color colour = new SystemBuilder("system").SetTheColor(hex).Build().Color;

        Assert.Equal(red, colour.r, 4);
        Assert.Equal(green, colour.g, 4);
        Assert.Equal(0f, colour.b);
        Assert.Equal(1f, colour.a);
    }

    [Theory]
    [InlineData(true, "Ar Tho")]
    [InlineData(false, "ArTho")]
    public void NamesJoinOneWordOfEachNonEmptyGroupWithSpacesOnlyBetweenWords(bool spaces, string expected)
    {
        // Groups 2 and 3 are the only ones filled, so the empty groups add neither a word nor a
        // space.
        NameAsset asset = new NameBuilder("name").SetGroup2("Ar").SetGroup3("Tho").UseSpaces(spaces).Build();

        Assert.Equal(expected, NameGenerator.Generate(asset));
    }

    [Fact]
    public void TraitBuildersKeepOppositesUnique()
    {
        ActorTraitAsset trait = new ActorTraitBuilder("a").AddOpposite("b").AddOpposite("b").AddOpposite("c").Build();

        // The duplicate "b" is dropped, and the order in which opposites were first added is kept.
        Assert.Equal(new[] { "b", "c" }, trait.oppositeTraitIds);
    }

    [Fact]
    public void InventoryAddsCountsAndRemovesWholeAmountsOnly()
    {
        ItemAsset wood = new ItemBuilder("wood").SetType(ItemType.Resource).Build();
        var inventory = new Inventory();

        inventory.Add(wood, 3);
        inventory.Add(wood);
        // A count of 0 and a null item are both ignored, so wood stays at 3 + 1 = 4 in a single
        // entry.
        inventory.Add(wood, 0);
        inventory.Add(null, 5);
        Assert.Equal(4, inventory.GetCount(wood));
        Assert.Single(inventory.Items);

        // Asking for more than is held fails and takes nothing; removing the exact amount empties
        // the entry.
        Assert.False(inventory.Remove(wood, 5));
        Assert.Equal(4, inventory.GetCount(wood));
        Assert.True(inventory.Remove(wood, 4));
        Assert.Equal(0, inventory.GetCount(wood));
        Assert.Empty(inventory.Items);
        Assert.False(inventory.Remove(wood));
    }
}
