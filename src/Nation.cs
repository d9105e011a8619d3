/*
 * Holds a nation's identity, leader and provinces, and computes its centre as the average world
 * position of every tile its provinces claim.
 */
using System.Collections.Generic;
using UnityEngine;

public class Nation
{
    public int id;
    public string name;
    public Color color;
    public Actor leader;
    public Species species;

    public List<Province> provinces = new List<Province>();

    public Nation(int id, string name, Actor leader, Color color)
    {
        this.id = id;
        this.name = name;
        this.leader = leader;
        this.color = color;
        // Species is read from the leader, so the leader must be non-null.
        this.species = leader.species;
    }
    
    /// <summary>
    /// The average is weighted by tile count: cell centres (0,0) and (2,0) give (1,0), and a
    /// province with more tiles pulls the result harder. No provinces or no tiles gives
    /// Vector3.zero.
    /// </summary>
    public Vector3 GetCenterWorldPosition()
    {
        if (provinces.Count == 0)
            return Vector3.zero;

        Vector3 total = Vector3.zero;
        int count = 0;

        // All provinces belong to the nation
        foreach (var province in provinces)
        {
            // Grab each TILE the province owns in the nation grid
            foreach (var tile in province.claimedTiles)
            {
                // Convert tile position to world position
                Vector3 world = NationGrid.Instance.nationTilemap.GetCellCenterWorld(tile);

                total += world;
                count++;
            }
        }

        if (count <= 0)
            return Vector3.zero;

        return total / count;
    }
}
