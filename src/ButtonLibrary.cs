using System.Collections.Generic;

public static class ButtonLibrary
{
    public static List<ButtonAsset> Buttons => _buttons;
    static List<ButtonAsset> _buttons = new List<ButtonAsset>();

    /// <summary>
    /// Each call appends every button again, so call it once, after the godpowers are registered.
    /// </summary>
    public static void RegisterButtons()
    {
        // One button per god power, labelled with the power's name.
        foreach (GodpowerAsset power in GodpowerLibrary.Godpowers)
        {
            var BUTTON = new ButtonBuilder("button_" + power.id)
            .SetName(power.name)
            .SetTab("powers")
            .SetGodpowerId(power.id)
            .SetType(CoolButton.ButtonType.Godpower)
            .Build();
            _buttons.Add(BUTTON);
        }

        AddTimeButton("button_pause", "Pause", 0f);
        AddTimeButton("button_1x", "1x", 1f);
        AddTimeButton("button_10x", "10x", 10f);
        AddTimeButton("button_100x", "100x", 100f);
    }

    static void AddTimeButton(string id, string name, float scale)
    {
        var BUTTON = new ButtonBuilder(id)
        .SetName(name)
        .SetTab("time")
        .SetType(CoolButton.ButtonType.Function)
        .SetFunction(() => Calenda.SetTimeScale(scale))
        .Build();
        _buttons.Add(BUTTON);
    }
}
