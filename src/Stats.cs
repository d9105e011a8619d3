using System;
using System.Collections.Generic;

/// <summary>
/// A set of Stat by name. Int and Float stats are numbers: each reads as either type, and Add and
/// Subtract work on them only.
/// </summary>
[Serializable]
public class Stats
{
    private readonly Dictionary<string, Stat> _stats = new Dictionary<string, Stat>();

    public void Set(string name, int value) => _stats[name] = new Stat(name, value);
    public void Set(string name, float value) => _stats[name] = new Stat(name, value);
    public void Set(string name, string value) => _stats[name] = new Stat(name, value);

    /// <summary>
    /// A Float stat is truncated; a missing or String stat reads 0.
    /// </summary>
    public int GetInt(string name)
    {
        if (!_stats.TryGetValue(name, out Stat s)) return 0;
        if (s.type == StatType.Int) return s.intValue;
        if (s.type == StatType.Float) return (int)s.floatValue;
        return 0;
    }

    public float GetFloat(string name)
    {
        if (!_stats.TryGetValue(name, out Stat s)) return 0f;
        if (s.type == StatType.Int) return s.intValue;
        if (s.type == StatType.Float) return s.floatValue;
        return 0f;
    }

    public void Add(Stats other) => Combine(other, 1);

    public void Subtract(Stats other) => Combine(other, -1);

    /// <summary>
    /// A number stat missing here starts from 0 with the other's type; one held here keeps its own
    /// type.
    /// </summary>
    private void Combine(Stats other, int sign)
    {
        foreach (Stat o in other._stats.Values)
        {
            if (o.type != StatType.Int && o.type != StatType.Float) continue;

            if (!_stats.TryGetValue(o.name, out Stat s))
            {
                s = o.type == StatType.Int ? new Stat(o.name, 0) : new Stat(o.name, 0f);
                _stats[o.name] = s;
            }

            if (s.type == StatType.Int)
                s.intValue += sign * other.GetInt(o.name);
            else if (s.type == StatType.Float)
                s.floatValue += sign * other.GetFloat(o.name);
        }
    }

    public Stats Clone()
    {
        var copy = new Stats();
        foreach (var pair in _stats)
            copy._stats[pair.Key] = pair.Value.Clone();
        return copy;
    }
}
