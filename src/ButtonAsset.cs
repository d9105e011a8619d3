/*
 * Holds a button's text, icon, tab, type, godpower id and click callback as public fields, filled
 * by ButtonBuilder.
 */
using System;
using UnityEngine;

[Serializable]
public class ButtonAsset : Asset
{
    public string name;
    public string description;
    public Sprite icon;
    public string tabId;
    public Action onClick;
    public CoolButton.ButtonType type;
    public string godpowerId;

    public ButtonAsset(string id): base(id)
    {
    }
}
