/*
 * Ties a placed building's asset to its scene GameObject and grid cell, storing the three
 * constructor arguments as given.
 */
using UnityEngine;

public class BuildingInstance
{
    public BuildingAsset asset;
    public GameObject gameObject;
    public Vector3Int CellPosition;

    public BuildingInstance(BuildingAsset a, GameObject go, Vector3Int cellPos)
    {
        asset = a;
        gameObject = go;
        CellPosition = cellPos;
    }
}
