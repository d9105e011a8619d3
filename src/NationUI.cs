/*
 * Keeps the nations passed to RegisterNation and, once there is at least one, draws a window
 * listing each nation's provinces with their claimed tile count and population.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lists every founded nation with its provinces, their claimed tiles and population.
/// </summary>
public class NationUI : MonoBehaviour
{
    public static NationUI Instance;

    private List<Nation> nations = new List<Nation>();

    private void Awake()
    {
        Instance = this;
    }

    public void RegisterNation(Nation nation)
    {
        // There is no duplicate check, so a nation registered twice is listed twice.
        nations.Add(nation);
    }

    private void OnGUI()
    {
        if (nations.Count == 0)
            return;

        // The window sits 280 from the right edge, so its 260 width leaves a 20 margin.
        Rect rect = new Rect(Screen.width - 280f, 20f, 260f, 300f);
        GUI.Window(1004, rect, (int id) => DrawWindow(), "Nations");
    }

    private void DrawWindow()
    {
        foreach (Nation nation in nations)
        {
            GUILayout.Label(nation.name);
            foreach (Province province in nation.provinces)
                GUILayout.Label($"  {province.name}: {province.claimedTiles.Count} tiles, {province.population.Count} people");
        }
    }
}
