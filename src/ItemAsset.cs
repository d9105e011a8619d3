/*
 * Describes an item type with display text, icon, category and its own Stats object, created per
 * instance.
 */
using System;
using UnityEngine;

[Serializable]
public class ItemAsset : Asset
{
    public string displayName;     
    public string description;

    public Sprite icon;             
    public ItemType type;          
    public Stats stats = new Stats();

    public ItemAsset(string id) : base(id)
    {
        
    }
}
