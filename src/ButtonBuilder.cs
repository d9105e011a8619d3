/*
 * Fills one ButtonAsset through chained setters that each assign a field and return the builder;
 * Build returns that same instance.
 */
using System;
using UnityEngine;

public class ButtonBuilder
{
    private ButtonAsset button;
    public ButtonBuilder(string id)
    {
        button = new ButtonAsset(id);
    }

    public ButtonBuilder SetName(string name)
    {
        button.name = name;
        return this;
    }

    public ButtonBuilder SetDescription(string description)
    {
        button.description = description;
        return this;
    }

    public ButtonBuilder SetIcon(Sprite icon)
    {
        button.icon = icon;
        return this;
    }

    public ButtonBuilder SetTab(string tabId)
    {
        button.tabId = tabId;
        return this;
    }

    public ButtonBuilder SetType(CoolButton.ButtonType type)
    {
        button.type = type;
        return this;
    }

    /// <summary>
    /// Stores the id only; it is not checked against any godpower here.
    /// </summary>
    public ButtonBuilder SetGodpowerId(string godpowerId)
    {
        button.godpowerId = godpowerId;
        return this;
    }

    /// <summary>
    /// Assigns rather than combines, so calling SetFunction twice keeps only the second action;
    /// passing null clears it.
    /// </summary>
    public ButtonBuilder SetFunction(Action onClick)
    {
        button.onClick = onClick;
        return this;
    }

    public ButtonAsset Build()
    {
        return button;
    }
}
