/*
 * Registers one body trait that adds 10000 health into a static list exposed by ActorTraits.
 * RegisterActorTraits must run before that list is read, and calling it again appends a duplicate
 * entry.
 */
using System.Collections.Generic;
using UnityEngine;

public static class ActorTraitLibrary
{

    public static List<ActorTraitAsset> ActorTraits => _actortraits;
    static List<ActorTraitAsset> _actortraits = new List<ActorTraitAsset>();
    public static void RegisterActorTraits()
    {
        var MEGAHEALTH = new ActorTraitBuilder("megahealth")
        .SetName("Mega Health")
        .SetIcon(Resources.Load<Sprite>("traits/bigboi"))
        .SetDescription("These guys are big bois.")
        .SetCategory(ActorTraitCategory.Body)
        .SetStat("health", 10000)
        .Build();
        _actortraits.Add(MEGAHEALTH);
    }
}
