/*
 * Holds a tab's name, description and icon, keyed by its id.
 */
using System;
using UnityEngine;

[Serializable]
public class TabAsset : Asset
{
    public string name;
    public string description;
    public Sprite icon;

    public TabAsset(string id) : base(id) {}
}
