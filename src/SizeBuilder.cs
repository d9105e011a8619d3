/*
 * Sets adult and child sizes on one SizeAsset; SetChildSize writes babySize, and neither value is
 * range-checked.
 */
using UnityEngine;

public class SizeBuilder
{
    private SizeAsset s;
    public SizeBuilder(string id)
    {
        s = new SizeAsset(id);
    }

    public SizeBuilder SetAdultSize(int r)
    {
        s.adultSize = r;
        return this;
    }
    public SizeBuilder SetChildSize(int r)
    {
        s.babySize = r;
        return this;
    }

    public SizeAsset Build()
    {
        return s;
    }
}
