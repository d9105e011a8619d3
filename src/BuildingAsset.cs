using System;
using System.Collections.Generic;

/// <summary>
/// Definition of a building: its cost, era and category.
/// </summary>
[Serializable]
public class BuildingAsset : Asset
{
    public string displayName;
    public List<ResourceCost> resourcesToBuild = new List<ResourceCost>();
    public Stats stats = new Stats();
    public bool canBeBuilt;
    public Era era;
    public BuildingCategory category;

    public BuildingAsset(string id) : base(id)
    {
    }
}

/// <summary>
/// An amount of the item with this id.
/// </summary>
[Serializable]
public class ResourceCost
{
    public string id;
    public int amount;
}
