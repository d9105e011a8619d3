/*
 * Describes a species trait with name, description, category and a list of opposing trait ids,
 * created empty per instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SpeciesTraitAsset : Asset
{
    public string name;
    public string description;
    public SpeciesTraitCategory category;

    // Opposite trait IDs
    public List<string> oppositeTraitIds = new List<string>();

    public SpeciesTraitAsset(string id): base(id)
    {
    }
}
