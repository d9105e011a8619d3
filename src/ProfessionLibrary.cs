using System.Collections.Generic;

public static class ProfessionLibrary
{
    public static List<ProfessionAsset> Professions => _professions;
    static List<ProfessionAsset> _professions = new List<ProfessionAsset>();

    /// <summary>
    /// Call once, because repeat calls append duplicates.
    /// </summary>
    public static void RegisterProfessions()
    {
        // Needs no behaviour of its own: ChopTreeBehavior, already on humans, chops for this id.
        var LUMBERJACK = new ProfessionBuilder("lumberjack")
        .SetName("Lumberjack")
        .Build();
        _professions.Add(LUMBERJACK);

        var BUILDER = new ProfessionBuilder("builder")
        .SetName("Builder")
        .AddBehavior(new ConstructionWorkerBehavior { AdultOnly = true })
        .Build();
        _professions.Add(BUILDER);
    }
}
