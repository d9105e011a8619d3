/*
 * Asset carrying only an id, a name and a description.
 */
using System;

[Serializable]
public class ResourceAsset : Asset
{
    public string name;
    public string description;
    public ResourceAsset(string id) : base(id) { }
}
