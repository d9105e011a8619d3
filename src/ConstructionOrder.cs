using UnityEngine;

/// <summary>
/// A building planned at a spot; requester is the actor that bought it as a home, or null.
/// </summary>
public struct ConstructionOrder
{
    public BuildingAsset building;
    public Vector3 position;
    public Actor requester;
}
