/*
 * Spawns an actor by id at a tilemap cell, turning the cell into world coordinates and shifting
 * half a unit so it lands at the cell's centre.
 */
using MapGen;
using UnityEngine;

public static class ActionLibrary
{
    public static void SpawnActor(string actorId, Vector3Int cellPos)
    {
        Vector3 worldPos = MapBox.instance.tilemap.CellToWorld(cellPos);
        worldPos += new Vector3(0.5f, 0.5f);

        ActorManager.Instance.Spawn(actorId, worldPos, false, null, false);
        
        Debug.Log($"[ActionLibrary] Actor {actorId} spawned at {cellPos} -> {worldPos}");
    }
}
