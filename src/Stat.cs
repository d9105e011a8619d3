/*
 * A named value tagged with a StatType that says which of its three value fields is meaningful;
 * each constructor sets the name, the tag and one field.
 */
using System;

[Serializable]
public class Stat
{
    public string name;
    public StatType type;
    public int intValue;
    public float floatValue;
    public string stringValue;

    public Stat(string name, int value)
    {
        this.name = name;
        type = StatType.Int;
        intValue = value;
    }

    public Stat(string name, float value)
    {
        this.name = name;
        type = StatType.Float;
        floatValue = value;
    }

    public Stat(string name, string value)
    {
        this.name = name;
        type = StatType.String;
        stringValue = value;
    }

    /// <summary>
    /// Copies every field by going through the int constructor and then overwriting type and the
    /// other two values, so a float or string stat keeps its kind.
    /// </summary>
    public Stat Clone()
    {
        return new Stat(name, intValue) { type = type, floatValue = floatValue, stringValue = stringValue };
    }

    public object GetValue()
    {
        // Every type other than Int or Float, String included, returns the string field.
        return type switch
        {
            StatType.Int => intValue,
            StatType.Float => floatValue,
            _ => stringValue
        };
    }
}
