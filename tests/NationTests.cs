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

    static Vector3Int[] Neighbours(Vector3Int cell)
    {
        return new[] { cell + Vector3Int.up, cell + Vector3Int.down, cell + Vector3Int.left, cell + Vector3Int.right };
    }

    /// <summary>
    /// The wood a cell's biome costs, or 0 off the map.
    /// </summary>
    static int Cost(Vector3Int cell)
    {
        return MapBox.instance.GetBiomeAtWorldPosition(NationGrid.Instance.nationTilemap.GetCellCenterWorld(cell))?.expansionCosts.Sum(c => c.amount) ?? 0;
    }

    /// <summary>
    /// A human gathers two wood drops and founds a nation: a province owning the claimed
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
    /// A province buys its costliest free neighbour with that biome's wood, a cheaper one when that is
    /// all it can pay for, and claims nothing when it cannot pay.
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

        Vector3Int site = Enumerable.Range(0, 10000).Select(i => new Vector3Int(i % 100, i / 100, 0))
            .First(c => Neighbours(c).All(n => Cost(n) > 0) && Neighbours(c).Select(Cost).Distinct().Count() > 1);
        Actor settler = World.Spawn("human", NationGrid.Instance.nationTilemap.GetCellCenterWorld(site));
        Province cheap = NationManager.Instance.FoundNation(settler, "Cheapland").provinces[0];
        cheap.inventory.Add(wood, Neighbours(site).Min(Cost));
        cheap.TickExpansion(1f);
        Assert.Equal(2, cheap.claimedTiles.Count);
        Assert.Equal(0, cheap.inventory.GetCount(wood));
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
    /// A human with 5000 gold buys a home, once, at its campfire; the month's planner tick orders a
    /// house for it, a member who became a builder builds it and is paid, and it becomes the buyer's
    /// "home".
    /// </summary>
    [Fact]
    public void ABoughtHomeIsPlannedBuiltPaidForAndBecomesTheBuyersHome()
    {
        Province province = Found(out Actor buyer);
        Vector3 fire = province.campfire.gameObject.transform.position;
        buyer.inventory.Add(Item("gold"), 10000);
        Calenda.SetTimeScale(10f);

        // Three checks of 10 s: the first buys, the pending home keeps the others from buying again.
        for (int i = 0; i < 200; i++)
        {
            buyer.position = fire;
            EngineHost.RunFrame();
        }
        Assert.Equal(5000, buyer.inventory.GetCount(Item("gold")));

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

    /// <summary>
    /// The builder behaviour that all builders share takes each to an order of its own province, not to
    /// the one another province's builder was heading for.
    /// </summary>
    [Fact]
    public void ABuilderHeadsForAnOrderOfItsOwnProvince()
    {
        Province home = Found(out Actor first);
        Actor settler = World.Spawn("human", Site + new Vector3(30f, 0f, 0f));
        Province away = NationManager.Instance.FoundNation(settler, "Farland").provinces[0];
        foreach (var (province, buyer) in new[] { (home, first), (away, settler) })
        {
            province.inventory.Add(Item("wood"), 1);
            province.cityPlanner.RequestHome(buyer);
            province.cityPlanner.Tick(0f);
        }
        AIBehavior worker = AssetManager.Instance.professions.First(p => p.id == "builder").behaviors[0];

        worker.ProposeIntent(first, 0f);
        AIIntent? intent = worker.ProposeIntent(settler, 0f);

        Assert.Equal(away.cityPlanner.Orders[0].position, intent.Value.target);
    }
}
