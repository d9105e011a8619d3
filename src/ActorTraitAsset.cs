using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Definition of an actor trait: the stats it adds and the traits it rules out.
/// </summary>
[Serializable]
public class ActorTraitAsset : Asset
{
    public string name;
    public string description;
    public Sprite icon;
    public ActorTraitCategory category;

    // Opposite trait IDs
    public List<string> oppositeTraitIds = new List<string>();
    public Stats stats = new Stats();

    public ActorTraitAsset(string id) : base(id)
    {
    }
}
