/*
 * Configures one SystemAsset through chained setters; Build returns that instance.
 */
using UnityEngine;

public class SystemBuilder
{
    private SystemAsset s;
    public SystemBuilder(string id)
    {
        s = new SystemAsset(id);
    }
    public SystemBuilder SetRarity(int r)
    {
        // Clamps to 1 through 10, so 12 becomes 10.
        s.rarity = Mathf.Clamp(r, 1, 10);
        return this;
    }
    public SystemBuilder SetName(string name)
    {
        s.name = name;
        return this;
    }

    public SystemBuilder SetDescription(string desc)
    {
        s.description = desc;
        return this;
    }

    public SystemBuilder SetTheColor(string hex)
    {
        // Stored unchecked; a bad string shows up only as black when Color is read.
        s.colorHex = hex;
        return this;
    }

    public SystemAsset Build()
    {
        return s;
    }
}
