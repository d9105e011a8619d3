/*
 * Configures one ItemAsset through chained setters; Build returns the instance created in the
 * constructor, not a copy.
 */
using UnityEngine;

public class ItemBuilder
{
    private ItemAsset _item;

    public ItemBuilder(string id)
    {
        _item = new ItemAsset(id);
    }

    public ItemBuilder SetName(string name)
    {
        _item.displayName = name;
        return this;
    }

    public ItemBuilder SetDescription(string desc)
    {
        _item.description = desc;
        return this;
    }

    public ItemBuilder SetIcon(Sprite icon)
    {
        _item.icon = icon;
        return this;
    }

    public ItemBuilder SetType(ItemType type)
    {
        _item.type = type;
        return this;
    }

    /// <summary>
    /// Only int and float overloads exist here, chosen by argument type; both pass the value to the
    /// item's stats.Set.
    /// </summary>
    public ItemBuilder SetStat(string stat, int value)
    {
        _item.stats.Set(stat, value);
        return this;
    }

    public ItemBuilder SetStat(string stat, float value)
    {
        _item.stats.Set(stat, value);
        return this;
    }

    public ItemAsset Build()
    {
        return _item;
    }
}
