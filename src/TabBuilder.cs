/*
 * Sets a TabAsset's name, description and icon through chained calls; Build returns the instance
 * made in the constructor, not a copy.
 */
using UnityEngine;

public class TabBuilder
{
    private TabAsset tab;

    public TabBuilder(string id)
    {
        tab = new TabAsset(id);
    }

    public TabBuilder SetName(string name)
    {
        tab.name = name;
        return this;
    }

    public TabBuilder SetDescription(string description)
    {
        tab.description = description;
        return this;
    }

    public TabBuilder SetIcon(Sprite icon)
    {
        tab.icon = icon;
        return this;
    }

    public TabAsset Build()
    {
        return tab;
    }
}
