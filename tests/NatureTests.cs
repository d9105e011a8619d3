/*
 * Drives the game through the World helpers and EngineHost frames, then checks the state held by
 * the TreeManager, BuildingManager and ResourceDropManager singletons and by actor inventories.
 * Each test calls World.Start first, because that state is static and would otherwise carry over
 * from an earlier test.
 */
using System.Linq;
using MapGen;
using UnityEngine;
using Xunit;

public class NatureTests
{
    /// <summary>
    /// Looks up the asset with id "whip" and returns the instance that TreeManager has stored under
    /// that cell; First throws if no such asset exists.
    /// </summary>
    internal static TreeInstance PlantWhip(Vector3Int cell)
    {
        TreeAsset whip = AssetManager.Instance.trees.First(t => t.id == "whip");
        TreeManager.Instance.SpawnTree(whip, cell, MapBox.instance.tilemap, null);
        return TreeManager.Instance._trees[cell];
    }

    /// <summary>
    /// A missing item id makes First throw, so a typo fails the test instead of counting zero.
    /// </summary>
    static int Count(Inventory inventory, string id)
    {
        return inventory.GetCount(AssetManager.Instance.items.First(i => i.id == id));
    }

    /// <summary>
    /// Nature grows no tree before the first day, and trees on the map's cells when a day passes.
    /// </summary>
    [Fact]
    public void NatureGrowsTreesOnTheMapWhenADayPasses()
    {
        World.Start();
        // A larger time scale lets PassDays reach the next day in fewer frames.
        Calenda.SetTimeScale(20f);
        Assert.Empty(TreeManager.Instance._trees);

        World.PassDays(1);

        Assert.NotEmpty(TreeManager.Instance._trees);
        // Each tree key must be a cell with a biome, so no tree lies off the map.
        foreach (var pair in TreeManager.Instance._trees)
            Assert.NotNull(MapBox.instance.GetBiomeAtCell(pair.Key));
    }

    /// <summary>
    /// A human with neither profession nor province chops a tree down into its wood drops,
    /// unpaid; a damaged tree stands, and a felling actor with a province earns 1500 gold; a felled
    /// tree is seen falling and fading before it goes.
    /// </summary>
    [Fact]
    public void ChoppingFellsATreeIntoWoodDropsAndPaysOnlyAnActorWithAProvince()
    {
        World.Start();
        TreeInstance tree = PlantWhip(new Vector3Int(50, 50, 0));
        Actor chopper = World.Spawn("human", tree.Position + new Vector3(1f, 0f, 0f));
        Calenda.SetTimeScale(10f);

        // Stops as soon as the tree is gone, with at most 300 frames; the assertion below then
        // catches a chop that never finished.
        for (int i = 0; i < 300 && TreeManager.Instance._trees.ContainsKey(tree.CellPosition); i++)
            EngineHost.RunFrame();

        Assert.False(TreeManager.Instance._trees.ContainsKey(tree.CellPosition));
        int dropped = ResourceDropManager.Instance.GetAllDrops().Count(d => d.GetItem().id == "wood");
        // The wood may lie on the ground or already sit in the chopper's inventory, so both places
        // are added to reach 15.
        Assert.Equal(15, dropped + Count(chopper.inventory, "wood"));
        Assert.Equal(0, Count(chopper.inventory, "gold"));

        Actor founder = World.Spawn("human", new Vector3(20.5f, 20.5f, 0f));
        NationManager.Instance.FoundNation(founder, "Fellers");
        TreeInstance other = PlantWhip(new Vector3Int(30, 30, 0));
        // Damage of 59 leaves health 1 here, and the next hit of 1 fells the tree, so this tree
        // starts with 60 health.
        TreeManager.Instance.DamageTree(other.CellPosition, 59, other, founder);
        Assert.Equal(1, other.health);
        Assert.Same(other, TreeManager.Instance._trees[other.CellPosition]);
        Assert.Equal(0, Count(founder.inventory, "gold"));

        TreeManager.Instance.DamageTree(other.CellPosition, 1, other, founder);
        Assert.False(TreeManager.Instance._trees.ContainsKey(other.CellPosition));
        Assert.Equal(1500, Count(founder.inventory, "gold"));
        // One frame later the object still exists while it falls and fades; it is gone within 200
        // more frames.
        EngineHost.RunFrame();
        Assert.False(other.gameObject == null);
        EngineHost.RunFrames(200);
        Assert.True(other.gameObject == null);
    }

    /// <summary>
    /// BuildingManager keeps one building a cell, finds it and removes it.
    /// </summary>
    [Fact]
    public void BuildingManagerPlacesOneBuildingACellFindsAndRemovesIt()
    {
        World.Start();
        BuildingAsset house = AssetManager.Instance.buildings.First(b => b.id == "house");
        Vector3Int cell = new Vector3Int(40, 40, 0);
        int before = BuildingManager.Instance.TotalBuildings;

        BuildingInstance placed = BuildingManager.Instance.SpawnBuilding(house, cell, MapBox.instance.tilemap);
        Assert.NotNull(placed);
        Assert.Equal(MapBox.instance.tilemap.GetCellCenterWorld(cell).x, placed.gameObject.transform.position.x);
        // A second spawn on an occupied cell returns null and leaves the count unchanged.
        Assert.Null(BuildingManager.Instance.SpawnBuilding(house, cell, MapBox.instance.tilemap));
        Assert.True(BuildingManager.Instance.TryGetBuilding(cell, out BuildingInstance found));
        Assert.Same(placed, found);
        Assert.Equal(before + 1, BuildingManager.Instance.TotalBuildings);

        BuildingManager.Instance.RemoveBuilding(cell);
        // Unity destroys objects at the end of a frame, so the frame runs before the null check.
        EngineHost.RunFrame();
        Assert.False(BuildingManager.Instance.TryGetBuilding(cell, out _));
        Assert.True(placed.gameObject == null);
        Assert.Equal(before, BuildingManager.Instance.TotalBuildings);
    }
}
