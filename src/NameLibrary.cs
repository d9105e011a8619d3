using System.Collections.Generic;

public static class NameLibrary
{
    public static List<NameAsset> Names => _names;
    static List<NameAsset> _names = new List<NameAsset>();

    /// <summary>
    /// Templates are found by actor id, so only humans get generated names. Call once, because
    /// repeat calls append duplicates.
    /// </summary>
    public static void RegisterNames()
    {
        var HUMAN = new NameBuilder("human")
        .SetGroup1("Ar", "Bel", "Cor", "Da", "El", "Fen", "Gar", "Hal", "Ma", "Ro")
        .SetGroup2("a", "e", "i", "o", "an", "el", "or")
        .SetGroup3("n", "th", "ra", "dor", "wyn", "lia", "mir")
        .Build();
        _names.Add(HUMAN);
    }
}
