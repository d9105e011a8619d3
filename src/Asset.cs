using System;

/// <summary>
/// Base of every asset; an asset is known by its id.
/// </summary>
[Serializable]
public class Asset
{
    public string id;

    public Asset(string id)
    {
        this.id = id;
    }
}
