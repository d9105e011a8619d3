/*
 * Describes a species by name, era flag and lists of trait and building ids, created empty per
 * instance.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SpeciesAsset : Asset
{
    public string displayName;
    public bool hasEras;

    public List<string> traitIds = new List<string>();

    public List<string> buildingIds = new List<string>();

    public SpeciesAsset(string id) : base(id) { }
}
