/*
 * Holds three word lists and a spacing flag; the lists stay null unless created, as NameBuilder
 * does.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class NameAsset : Asset
{
    public List<string> group1;
    public List<string> group2;
    public List<string> group3;
    public bool useSpaces = false;
    public NameAsset(string id): base(id)
    {
    }
}
