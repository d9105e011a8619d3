using System.Collections.Generic;
using System.Linq;
using MapGen;
using UnityEngine;
using Xunit;

public class NationTests
{
    static readonly Vector3 Site = new Vector3(50.5f, 50.5f, 0f);

    static ItemAsset Item(string id)
    {
        return AssetManager.Instance.items.First(i => i.id == id);
    }

    /// <summary>
    /// A started world with a human that has founded a nation at the site.
    /// </summary>
    static Province Found(out Actor founder)
    {
        World.Start();
        founder = World.Spawn("human", Site);
        return NationManager.Instance.FoundNation(founder, "Testland").provinces[0];
    }

    /// <summary>
    /// Job 11: a human gathers two wood drops and founds a nation: a province owning the claimed
    /// cell, a campfire on it, and the nation in the "Nations" window.
    /// </summary>
    [Fact]
    public void AHumanGathersWoodAndFoundsANationWithACampfireOnAClaimedCell()
    {
        World.Start();
        Actor human = World.Spawn("human", Site);
        ResourceDropSpawner.Spawn(Item("wood"), Site + new Vector3(2f, 0f, 0f));
        ResourceDropSpawner.Spawn(Item("wood"), Site + new Vector3(0f, 2f, 0f));
        List<ResourceDropView> drops = ResourceDropManager.Instance.GetAllDrops().ToList();
        Calenda.SetTimeScale(10f);

        for (int i = 0; i < 300 && human.province == null; i++)
            EngineHost.RunFrame();

        Assert.All(drops, d => Assert.True(d == null));
        Assert.Equal(0, human.inventory.GetCount(Item("wood")));
        Province province = human.province;
        Assert.NotNull(province);
        Nation nation = Assert.Single(NationManager.Instance.nations);
        Assert.Same(nation, province.nation);
        Vector3Int cell = Assert.Single(province.claimedTiles);
        Assert.True(NationGrid.Instance.IsClaimed(cell));
        Vector3Int fireCell = MapBox.instance.tilemap.WorldToCell(NationGrid.Instance.nationTilemap.GetCellCenterWorld(cell));
        Assert.True(BuildingManager.Instance.TryGetBuilding(fireCell, out BuildingInstance fire));
        Assert.Same(fire, province.campfire);
        Assert.Equal("campfire", fire.asset.id);

        EngineHost.RunFrame();
        Assert.Contains("Nations", EngineHost.LastGuiText);
        Assert.Contains(nation.name, EngineHost.LastGuiText);
        Assert.Contains(EngineHost.LastGuiText, t => t.Contains(province.name + ": 1 tiles, 1 people"));
    }

    /// <summary>
    /// A homeless human of the founder's species with wood joins the nearby province and takes a
    /// profession; a claimed cell cannot be founded on again.
    /// </summary>
    [Fact]
    public void AHumanWithWoodJoinsTheNearbyProvinceAndAClaimedCellCannotBeFounded()
    {
        Province province = Found(out Actor founder);
        Actor joiner = World.Spawn("human", Site + new Vector3(3f, 0f, 0f));
        joiner.inventory.Add(Item("wood"), 3);

        new NationBehavior().ProposeIntent(joiner, 0f);

        Assert.Same(province, joiner.province);
        Assert.Contains(joiner, province.population);
        Assert.NotNull(joiner.profession);
        Assert.Equal(1, joiner.inventory.GetCount(Item("wood")));
        Assert.Single(NationManager.Instance.nations);

        Actor second = World.Spawn("human", Site);
        Assert.Null(NationManager.Instance.FoundNation(second, "Again"));
        Assert.Null(NationManager.Instance.FoundNation(null, "Nobody"));
        Assert.Single(NationManager.Instance.nations);
    }

    /// <summary>
    /// A tired member walks to the campfire and hands over its resources; its gold stays with it.
    /// </summary>
    [Fact]
    public void ATiredMemberOffloadsResourcesButNotGoldAtTheCampfire()
    {
        Province province = Found(out Actor founder);
        founder.position = Site + new Vector3(1f, 1f, 0f);
        founder.needs.fatigue = 95f;
        founder.inventory.Add(Item("wood"), 7);
        founder.inventory.Add(Item("gold"), 100);

        for (int i = 0; i < 300 && province.inventory.GetCount(Item("wood")) == 0; i++)
            EngineHost.RunFrame();

        Assert.Equal(7, province.inventory.GetCount(Item("wood")));
        Assert.Equal(0, founder.inventory.GetCount(Item("wood")));
        Assert.Equal(100, founder.inventory.GetCount(Item("gold")));
        Assert.Equal(0, province.inventory.GetCount(Item("gold")));
    }

    /// <summary>
    /// A province buys its costliest free neighbour with that biome's wood, and claims nothing when
    /// it cannot pay.
    /// </summary>
    [Fact]
    public void AProvinceExpandsOnlyWhenItPaysTheNeighbourBiomesWood()
    {
        Province province = Found(out _);
        ItemAsset wood = Item("wood");
        Vector3Int first = province.claimedTiles.Single();

        province.TickExpansion(1f);
        Assert.Single(province.claimedTiles);

        province.inventory.Add(wood, 10);
        province.TickExpansion(1f);

        Assert.Equal(2, province.claimedTiles.Count);
        Vector3Int added = province.claimedTiles.Single(c => !c.Equals(first));
        Assert.True(NationGrid.Instance.IsClaimed(added));
        BiomeAsset biome = MapBox.instance.GetBiomeAtWorldPosition(NationGrid.Instance.nationTilemap.GetCellCenterWorld(added));
        Assert.Equal(10 - biome.expansionCosts.Sum(c => c.amount), province.inventory.GetCount(wood));
    }

    /// <summary>
    /// With 600 wood a province sooner or later sends a member as missionary for 60 wood; below 600
    /// it never does.
    /// </summary>
    [Fact]
    public void AProvinceWithSixHundredWoodSendsAMissionary()
    {
        Province province = Found(out Actor founder);
        ItemAsset wood = Item("wood");
        province.inventory.Add(wood, 599);
        for (int i = 0; i < 500; i++)
            province.TryAssignMissionary();
        Assert.False(founder.blackboard.TryGet("missionary_target", out Vector3 _));

        province.inventory.Add(wood, 1);
        for (int i = 0; i < 500 && province.inventory.GetCount(wood) == 600; i++)
            province.TryAssignMissionary();

        Assert.Equal(540, province.inventory.GetCount(wood));
        Assert.True(founder.blackboard.TryGet("missionary_target", out Vector3 target));
        Assert.True((target - founder.position).magnitude > 20f);
    }

    /// <summary>
    /// Job 12: a human with 5000 gold buys a home at its campfire; the month's planner tick orders a
    /// house for it, a member who became a builder builds it and is paid, and it becomes the buyer's
    /// "home".
    /// </summary>
    [Fact]
    public void ABoughtHomeIsPlannedBuiltPaidForAndBecomesTheBuyersHome()
    {
        Province province = Found(out Actor buyer);
        Vector3 fire = province.campfire.gameObject.transform.position;
        buyer.inventory.Add(Item("gold"), 5000);
        Calenda.SetTimeScale(10f);

        for (int i = 0; i < 120 && !buyer.blackboard.TryGet("home_pending", out bool _); i++)
        {
            buyer.position = fire;
            EngineHost.RunFrame();
        }
        Assert.Equal(0, buyer.inventory.GetCount(Item("gold")));

        Actor builder = null;
        for (int i = 0; i < 20 && builder == null; i++)
        {
            Actor member = World.Spawn("human", fire);
            member.province = province;
            province.addActor(member);
            member.AssignProfession();
            if (member.profession.id == "builder") builder = member;
        }
        province.inventory.Add(Item("wood"), 1);
        Calenda.SetTimeScale(100f);
        for (int i = 0; i < 3000 && !buyer.blackboard.TryGet("home", out BuildingInstance _); i++)
            EngineHost.RunFrame();

        Assert.Empty(province.cityPlanner.Orders);
        Assert.Equal(0, province.inventory.GetCount(Item("wood")));
        Assert.Equal(1500, builder.inventory.GetCount(Item("gold")));
        Assert.True(buyer.blackboard.TryGet("home", out BuildingInstance home));
        Assert.Equal("house", home.asset.id);
        Assert.True(BuildingManager.Instance.TryGetBuilding(home.CellPosition, out BuildingInstance placed));
        Assert.Same(home, placed);
    }
}
