/*
 * Holds six need values meant for the range 0 to 100. ClampAll enforces that range and Reset
 * zeroes all six. GetAll returns them as name and value pairs in a fixed order, which EmotionState
 * then sorts and filters.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Needs
{
    /// <summary>
    /// Fields are public and can hold values outside the range until ClampAll runs.
    /// </summary>
    public float stress, hunger, fatigue, fear, boredom, lust;
    public const float Min = 0f, Max = 100f;

    public void ClampAll()
    {
        stress = Mathf.Clamp(stress, Min, Max);
        hunger = Mathf.Clamp(hunger, Min, Max);
        fatigue = Mathf.Clamp(fatigue, Min, Max);
        fear = Mathf.Clamp(fear, Min, Max);
        boredom = Mathf.Clamp(boredom, Min, Max);
        lust = Mathf.Clamp(lust, Min, Max);
    }

    public void Reset() => stress = hunger = fatigue = fear = boredom = lust = 0f;

    /// <summary>
    /// A new list is built on each call, so callers can reorder or filter it freely.
    /// </summary>
    public List<(string name, float value)> GetAll() => new()
    {
        ("stress", stress), ("hunger", hunger), ("fatigue", fatigue), ("fear", fear), ("boredom", boredom), ("lust", lust)
    };
}
