using System.Collections.Generic;

public static class GodpowerLibrary
{
    public static List<GodpowerAsset> Godpowers => _godpowers;
    static List<GodpowerAsset> _godpowers = new List<GodpowerAsset>();

    /// <summary>
    /// One spawn power per registered actor, with the actor's id and name, so actors must be
    /// registered first. Call once, because repeat calls append duplicates.
    /// </summary>
    public static void RegisterGodpowers()
    {
        foreach (var actor in ActorLibrary.Actors)
        {
            var SPAWN = new GodpowerBuilder(actor.id)
            .SetName(actor.displayName)
            .SetAction((cell, tile, power) => ActionLibrary.SpawnActor(power.id, cell))
            .Build();
            _godpowers.Add(SPAWN);
        }
    }
}
