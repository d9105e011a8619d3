/*
 * Keeps every nation and drives its provinces from the calendar. Each day, every province ticks
 * its expansion and tries to assign a missionary; each month, every city planner ticks.
 * FoundNation creates a nation at the founder's grid cell with a capital province, claims that
 * cell, places a campfire and registers the nation with the UI. Nation and province ids come from
 * counters that start at 1.
 */
using System.Collections.Generic;
using UnityEngine;

public class NationManager : MonoBehaviour
{
    public static NationManager Instance;

    public List<Nation> nations = new List<Nation>();

    private int nextNationId = 1;
    private int nextProvinceId = 1;

    private void Awake()
    {
        Instance = this;
    }

    private void OnEnable()
    {
        // Handlers are attached while the manager is enabled and detached on disable, so a
        // disabled manager stops ticking provinces.
        Calenda.OnDayChanged += TickAllProvincesExpansion;
        Calenda.OnMonthChanged += TickAllCityPlanners;
    }

    private void OnDisable()
    {
        Calenda.OnDayChanged -= TickAllProvincesExpansion;
        Calenda.OnMonthChanged -= TickAllCityPlanners;
    }

    private void TickAllProvincesExpansion()
    {
        foreach (var nation in nations)
        {
            foreach (var province in nation.provinces)
            {
                // dt is fixed at 1, one step per game day whatever the time scale.
                province.TickExpansion(dt: 1f);
                province.TryAssignMissionary();
            }
        }
    }
    private void TickAllCityPlanners()
    {
        foreach (var nation in nations)
        {
            foreach (var province in nation.provinces)
            {
                province.cityPlanner.Tick(dt: 1f);
            }
        }
    }

    public Nation FoundNation(Actor founder, string nationName)
    {
        if (founder == null) return null;

        Vector3Int cell = NationGrid.Instance.WorldToNationCell(founder.position);
        // Returns null if the founder stands on a claimed cell, before any id is used.
        if (NationGrid.Instance.IsClaimed(cell)) return null;

        // Random hue, with saturation 0.6-1 and value 0.7-1, so nation colours stay fairly vivid.
        Color nationColor = Random.ColorHSV(0f, 1f, 0.6f, 1f, 0.7f, 1f);
        Nation nation = new Nation(nextNationId++, nationName, founder, nationColor);
        nations.Add(nation);

        Province capital = CreateProvince(nation, nationName + " Heartland", founder);
        NationGrid.Instance.ClaimTile(cell, capital);
        // The founder joins the capital before the campfire is placed at the province's center
        // tile.
        founder.province = capital;

        Vector3Int centerTile = capital.GetCenterTile();
        capital.SpawnCampfire(centerTile);

        NationUI.Instance.RegisterNation(nation);

        Debug.Log($"🏛️ Nation founded: {nation.name} by {founder.actorName}");
        return nation;
    }

    private Province CreateProvince(Nation nation, string name, Actor founder)
    {
        Province province = new Province(nextProvinceId++, name, nation, founder);
        nation.provinces.Add(province);
        return province;
    }
}
