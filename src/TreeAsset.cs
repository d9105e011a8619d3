/*
 * Describes a tree with max health defaulting to 50, a sprite, a big-sprite flag and resource
 * drops.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TreeAsset : Asset
{
    public int maxHealth = 50;
    public Sprite sprite;
    public bool bigSprite;

    public List<ResourceDrop> resourcesToAdd = new List<ResourceDrop>();

    public TreeAsset(string id) : base(id) {}
}
