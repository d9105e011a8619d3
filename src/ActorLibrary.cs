/*
 * Builds the fixed set of actor definitions through chained builder calls and appends each result
 * to a static list that other code reads through Actors. Each definition sets stats, a sprite
 * loaded from a Resources path, size and species ids, and behaviors with their own AdultOnly
 * flags. RegisterActors has to run before Actors is read, because the list starts empty.
 */
using System.Collections.Generic;
using UnityEngine;

public static class ActorLibrary
{

    /// <summary>
    /// Returns the same list instance rather than a copy, so a caller that modifies it changes the
    /// registry itself.
    /// </summary>
    public static List<ActorAsset> Actors => _actors;
    static List<ActorAsset> _actors = new List<ActorAsset>();
    /// <summary>
    /// Nothing here clears the list, so a second call appends another copy of every actor.
    /// </summary>
    public static void RegisterActors()
    {
        // Humans carry the widest behavior set: most behaviors are flagged AdultOnly, while the
        // core and wander behaviors apply at every age.
        var HUMAN = new ActorBuilder("human")
        .SetName("Human")
        .SetStat("health", 50)
        .SetStat("speed", 2f)
        .SetStat("vision_range", 5f)
        .SetStat("attack_range", 1.1f)
        .SetStat("attack_damage", 5)
        .SetSprite(Resources.Load<Sprite>("actors/human/human"))
        .SetSizeID("human_size")
        .SetSpeciesID("human_species")
        .AddBehavior(new CoreBehavior { AdultOnly = false })     
        .AddBehavior(new ReproduceBehavior { detectionRange = 6f, AdultOnly = true })
        .AddBehavior(new WanderBehavior { roamRadius = 5f, AdultOnly = false })
        .AddBehavior(new ChopTreeBehavior { detectionRange = 40f, AdultOnly = true })    
        .AddBehavior(new NationBehavior { AdultOnly = true })
        .AddBehavior(new CivBehavior { AdultOnly = true })
        .AddBehavior(new ResourceGatherBehavior { detectionRange = 40f, AdultOnly = true })
        .Build();
        _actors.Add(HUMAN);

        // Peanut shares the human stats and size id but has its own species id and only
        // reproduction and wandering.
        var PEANUT = new ActorBuilder("peanut")
        .SetName("Peanut")
        .SetStat("health", 50)
        .SetStat("speed", 2f)
        .SetStat("vision_range", 5f)
        .SetStat("attack_range", 1.1f)
        .SetStat("attack_damage", 5)
        .SetSprite(Resources.Load<Sprite>("actors/peanut/Peanut_guy"))
        .SetSizeID("human_size")
        .SetSpeciesID("peanut_species")
        .AddBehavior(new ReproduceBehavior { detectionRange = 6f, AdultOnly = true })
        .AddBehavior(new WanderBehavior { roamRadius = 5f, AdultOnly = false })
        .IsBlob(false)
        .Build();
        _actors.Add(PEANUT);

        // Sheep have 10 health against 50 for humans and peanuts, and their own behavior alongside
        // wandering.
        var SHEEP = new ActorBuilder("sheep")
        .SetName("Sheep")
        .SetStat("health", 10)
        .SetStat("speed", 2f)
        .SetStat("vision_range", 5f)
        .SetStat("attack_range", 1.1f)
        .SetStat("attack_damage", 5)
        .SetSprite(Resources.Load<Sprite>("actors/sheep/sheepy"))
        .SetSizeID("human_size")
        .SetSpeciesID("sheep_species")
        .AddBehavior(new SheepBehavior { AdultOnly = false })
        .AddBehavior(new WanderBehavior { roamRadius = 5f, AdultOnly = false })
        .IsBlob(false)
        .Build();
        _actors.Add(SHEEP);

        // Blob sets no sprite, moves at 0.7 against 2 for the earlier entries, and is the only
        // definition here that passes true to IsBlob.
        var BLOB = new ActorBuilder("blob")
        .SetName("Blob")
        .SetStat("health", 10)
        .SetStat("speed", 0.7f)
        .SetStat("vision_range", 5f)
        .SetStat("attack_range", 1.1f)
        .SetStat("attack_damage", 5)
        .SetSizeID("blob_size")
        .SetSpeciesID("blob_species")
        .AddBehavior(new WanderBehavior { roamRadius = 5f, AdultOnly = false })
        .AddBehavior(new BlobBudding { AdultOnly = true })
        .AddBehavior(new BlobMass { AdultOnly = false })
        .AddBehavior(new BlobTree { AdultOnly = false })
        .IsBlob(true)
        .Build();
        _actors.Add(BLOB);

        // The two large blob variants below reuse blob_species, but each has its own size id and
        // passes false to IsBlob.
        var BLOBMEGA = new ActorBuilder("blobmega")
        .SetName("MEGA BLOB")
        .SetStat("health", 300)
        .SetStat("speed", 10f)
        .SetStat("vision_range", 5f)
        .SetStat("attack_range", 1.1f)
        .SetStat("attack_damage", 50)
        .SetSprite(Resources.Load<Sprite>("actors/blobmega/blobmega"))
        .SetSizeID("blobmega_size")
        .SetSpeciesID("blob_species")
        .AddBehavior(new BlobmegaPrime { AdultOnly = false })
        .AddBehavior(new BlobmegaMass { AdultOnly = false })
        .AddBehavior(new WanderBehavior { roamRadius = 5f, AdultOnly = false })
        .IsBlob(false)
        .Build();
        _actors.Add(BLOBMEGA);

        // Blobzilla's health of 30000 and vision range of 50000 are far above every other entry,
        // while its attack range stays at 1.1 like the rest.
        var BLOBZILLA = new ActorBuilder("blobzilla")
        .SetName("Blobzilla")
        .SetStat("health", 30000)
        .SetStat("speed", 10f)
        .SetStat("vision_range", 50000f)
        .SetStat("attack_range", 1.1f)
        .SetStat("attack_damage", 50000)
        .SetSprite(Resources.Load<Sprite>("actors/blobzilla/blobzilla"))
        .SetSizeID("blobzilla_size")
        .SetSpeciesID("blob_species")
        .AddBehavior(new BlobzillaBehavior { AdultOnly = false })
        .AddBehavior(new WanderBehavior { roamRadius = 5f, AdultOnly = false })
        .IsBlob(false)
        .Build();
        _actors.Add(BLOBZILLA);

    }
}
