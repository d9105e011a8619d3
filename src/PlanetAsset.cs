/*
 * Describes a planet by name, description, biome group id and rarity, which defaults to 1.
 */
using System;
using UnityEngine;

[Serializable]
public class PlanetAsset : Asset
{
    public string biomeGroupId;      
    public string planetName;             
    public string description; 
    public int rarity = 1;

    public PlanetAsset(string id): base(id)
    {
    }
}
