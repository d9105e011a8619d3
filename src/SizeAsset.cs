using System;

/// <summary>
/// Sizes used for an actor at each life stage, referenced by id.
/// </summary>
[Serializable]
public class SizeAsset : Asset
{
    // Size of adults
    public int adultSize;
    // Size of children
    public int babySize;
    public SizeAsset(string id): base(id)
    {
    }
}
