/*
 * Places buildings on tilemap cells, one per cell, each as a new sprite GameObject, and keeps a
 * table keyed by cell for lookup and removal. SpawnBuilding refuses occupied cells, loads the
 * sprite from Resources by asset id and records a BuildingInstance. RemoveBuilding destroys that
 * object and frees the cell.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Tilemaps;

public class BuildingManager : MonoBehaviour
{
    public static BuildingManager Instance;
    /// <summary>
    /// Default parent for spawned buildings when the caller passes none.
    /// </summary>
    public Transform balls;
    public int TotalBuildings => _buildings.Count;

    private Dictionary<Vector3Int, BuildingInstance> _buildings = new();

    private void Awake()
    {
        Instance = this;
    }

    public BuildingInstance SpawnBuilding(BuildingAsset asset, Vector3Int cellPos, Tilemap tilemap, Transform parent = null)
    {
        // An occupied cell returns null with a warning and leaves the existing building in place.
        if (_buildings.ContainsKey(cellPos))
        {
            Debug.LogWarning($"Cannot place building {asset.displayName} at {cellPos} — already occupied.");
            return null;
        }

        if (parent == null)
        {
            parent = balls;
        }

        Vector3 worldPos = tilemap.GetCellCenterWorld(cellPos);
        GameObject go = new GameObject("building_" + asset.id);

        var sr = go.AddComponent<SpriteRenderer>();
        sr.sprite = LoadBuildingSprite(asset.id);
        // Sorting order 20 draws buildings above renderers with lower orders in the same sorting
        // layer.
        sr.sortingOrder = 20;

        if (parent != null)
        {
            go.transform.SetParent(parent);
        }

        worldPos.z = tilemap.transform.position.z - 0.05f;
        go.transform.position = worldPos;

        go.transform.localScale = Vector3.one * 16f;

        _buildings[cellPos] = new BuildingInstance(asset, go, cellPos);

        return _buildings[cellPos];
    }

    public bool TryGetBuilding(Vector3Int cell, out BuildingInstance building)
    {
        return _buildings.TryGetValue(cell, out building);
    }

    public void RemoveBuilding(Vector3Int cell)
    {
        if (!_buildings.TryGetValue(cell, out var building))
            return;

        // The GameObject may already be destroyed; the cell entry is removed either way.
        if (building.gameObject != null)
        {
            Destroy(building.gameObject);
        }

        _buildings.Remove(cell);
    }

    private Sprite LoadBuildingSprite(string buildingId)
    {
        // The path is Buildings/<id>/main under a Resources folder; a missing sprite is logged and
        // null is returned, which leaves the renderer blank.
        Sprite sprite = Resources.Load<Sprite>("Buildings/" + buildingId + "/main");

        if (sprite == null)
        {
            Debug.LogWarning("Building sprite not found: Buildings/" + buildingId + "/main");
        }

        return sprite;
    }
}
