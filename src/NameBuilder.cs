/*
 * Builds a NameAsset whose three lists the constructor creates empty, so the SetGroup calls can
 * append at once.
 */
using System.Collections.Generic;

public class NameBuilder
{
    private NameAsset n;
    public NameBuilder(string id)
    {
        n = new NameAsset(id){
            group1 = new List<string>(),
            group2 = new List<string>(),
            group3 = new List<string>()};
    }

    /// <summary>
    /// Appends rather than replaces: SetGroup1("a") then SetGroup1("b") gives ["a","b"], and an
    /// explicit null array throws.
    /// </summary>
    public NameBuilder SetGroup1(params string[] values)
    {
        n.group1.AddRange(values);
        return this;
    }

    public NameBuilder SetGroup2(params string[] values)
    {
        n.group2.AddRange(values);
        return this;
    }

    public NameBuilder SetGroup3(params string[] values)
    {
        n.group3.AddRange(values);
        return this;
    }

    /// <summary>
    /// UseSpaces() with no argument turns spacing on.
    /// </summary>
    public NameBuilder UseSpaces(bool value = true)
    {
        n.useSpaces = value;
        return this;
    }

    public NameAsset Build()
    {
        return n;
    }
}
