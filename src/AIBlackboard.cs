using System.Collections.Generic;

/// <summary>
/// An actor's memory: values of any type by key.
/// </summary>
public class AIBlackboard
{
    private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

    public void Set<T>(string key, T value)
    {
        _values[key] = value;
    }

    /// <summary>
    /// True only when the stored value is a T: an int stored under a key does not read as a float,
    /// and a stored null reads as nothing.
    /// </summary>
    public bool TryGet<T>(string key, out T value)
    {
        if (_values.TryGetValue(key, out object stored) && stored is T typed)
        {
            value = typed;
            return true;
        }

        value = default;
        return false;
    }
}
