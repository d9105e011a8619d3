using System.Linq;
using UnityEngine;
using Xunit;

public class BlobTests
{
    static readonly Vector3 Site = new Vector3(50.5f, 50.5f, 0f);

    static int CountOf(string id)
    {
        return ActorManager.Instance.GetAllActors().Count(a => a.asset.id == id);
    }

    /// <summary>
    /// A blob at full lust swells for budCooldown seconds, then buds a baby blob beside it,
    /// its lust reset and its bud counted.
    /// </summary>
    [Fact]
    public void ABlobAtFullLustBudsABabyBesideItself()
    {
        World.Start();
        Calenda.SetTimeScale(10f);
        Actor parent = World.Spawn("blob", Site);
        parent.needs.lust = 100f;

        int frames = 0;
        for (; frames < 300 && !parent.blackboard.TryGet("budCount", out int _); frames++)
            EngineHost.RunFrame();
        EngineHost.RunFrame();

        Assert.InRange(frames * 10f / 60f, 2.8f, 3.5f);
        Assert.True(parent.blackboard.TryGet("budCount", out int buds));
        Assert.Equal(1, buds);
        Assert.True(parent.needs.lust < 1f);
        Actor baby = ActorManager.Instance.GetAllActors().Single(a => a != parent);
        Assert.Equal("blob", baby.asset.id);
        Assert.True(baby.IsBaby);
        Assert.True(baby.blackboard.TryGet("parent", out Actor mother) && mother == parent);
        Assert.True(Vector3.Distance(baby.position, parent.position) < 1f);
    }

    /// <summary>
    /// A blob with three buds among thirty calls the mass where it stands; fifteen blobs there fuse
    /// into one MEGA BLOB and the call ends.
    /// </summary>
    [Fact]
    public void ThirtyBlobsAnswerTheMassCallAndFifteenFuseIntoAMegaBlob()
    {
        World.Start();
        Actor caller = ActorManager.Instance.Spawn("blob", Site);
        for (int i = 1; i < 30; i++)
            ActorManager.Instance.Spawn("blob", Site);
        EngineHost.RunFrame();
        Actor[] blobs = ActorManager.Instance.GetAllActors().ToArray();
        caller.blackboard.Set("budCount", 3);
        caller.needs.lust = 50f;

        for (int i = 0; i < 10 && ActorManager.Instance.GetBlobCount() == 30; i++)
            EngineHost.RunFrame();

        // The frame of the fusion goes on to list the new blob, though the fusion shrank the list
        // that frame was ticking.
        Assert.Equal(1, CountOf("blobmega"));
        Assert.Equal(15, ActorManager.Instance.GetBlobCount());
        Assert.Contains(blobs, b => b.blackboard.TryGet("atMass", out bool _));
        Assert.Equal(Vector3.zero, ActorManager.BlobMassPosition);
    }

    /// <summary>
    /// Fifteen MEGA BLOBs a few units apart walk to the convergence point, stay there, and fuse
    /// into Blobzilla.
    /// </summary>
    [Fact]
    public void FifteenMegaBlobsConvergeIntoBlobzilla()
    {
        World.Start();
        for (int i = 0; i < 15; i++)
            ActorManager.Instance.Spawn("blobmega", Site + new Vector3(i % 5 - 2, i / 5 - 1, 0f));
        EngineHost.RunFrame();

        for (int i = 0; i < 600 && CountOf("blobzilla") == 0; i++)
            EngineHost.RunFrame();

        Assert.Equal(1, CountOf("blobzilla"));
        Assert.Equal(0, ActorManager.Instance.GetMegaBlobCount());
        Assert.Equal(Vector3.zero, ActorManager.BlobmegaMassPosition);
    }

    /// <summary>
    /// Blobzilla's stomp takes 40 health from every actor within 3 units and no further; then it
    /// devours a tree in reach and heals 50.
    /// </summary>
    [Fact]
    public void BlobzillaStompsActorsWithinThreeAndDevoursATree()
    {
        World.Start();
        Actor zilla = ActorManager.Instance.Spawn("blobzilla", Site);
        Actor near = ActorManager.Instance.Spawn("human", Site + new Vector3(2.9f, 0f, 0f));
        Actor far = ActorManager.Instance.Spawn("human", Site + new Vector3(0f, 3.2f, 0f));
        EngineHost.RunFrame();
        TreeInstance tree = NatureTests.PlantWhip(new Vector3Int(51, 50, 0));
        zilla.currentHealth = 100;
        var behaviour = new BlobzillaBehavior();

        Assert.Null(behaviour.ProposeIntent(zilla, behaviour.stompCooldown));
        Assert.Equal(10, near.currentHealth);
        Assert.Equal(50, far.currentHealth);
        Assert.True(TreeManager.Instance._trees.ContainsKey(tree.CellPosition));

        Assert.Null(behaviour.ProposeIntent(zilla, 0f));
        Assert.False(TreeManager.Instance._trees.ContainsKey(tree.CellPosition));
        Assert.Equal(150, zilla.currentHealth);
    }

    /// <summary>
    /// A MEGA BLOB smashes a tree in reach in one blow, and attacks an enemy of another species that
    /// comes near its blobs.
    /// </summary>
    [Fact]
    public void AMegaBlobSmashesATreeAndDefendsBlobsFromAnEnemy()
    {
        World.Start();
        Actor mega = World.Spawn("blobmega", Site);
        TreeInstance tree = NatureTests.PlantWhip(new Vector3Int(51, 50, 0));
        mega.needs.hunger = 50f;
        var behaviour = new BlobmegaPrime();

        Assert.Null(behaviour.ProposeIntent(mega, 0.1f));
        Assert.False(TreeManager.Instance._trees.ContainsKey(tree.CellPosition));
        Assert.Equal(0f, mega.needs.hunger);

        ActorManager.Instance.Spawn("blob", mega.position + new Vector3(1f, 0f, 0f));
        Actor enemy = ActorManager.Instance.Spawn("human", mega.position + new Vector3(0f, 3f, 0f));
        EngineHost.RunFrame();
        AIIntent? intent = behaviour.ProposeIntent(mega, 0.1f);

        Assert.Equal(AIIntentType.Attack, intent.Value.type);
        Assert.Same(enemy, intent.Value.targetActor);
    }

    /// <summary>
    /// A blob oozes toward a tree in sight, and in swallow range digests it two health a second
    /// until it falls.
    /// </summary>
    [Fact]
    public void ABlobDigestsATreeInSwallowRange()
    {
        World.Start();
        TreeInstance tree = NatureTests.PlantWhip(new Vector3Int(50, 50, 0));
        Actor blob = World.Spawn("blob", tree.Position + new Vector3(2f, 0f, 0f));
        var behaviour = new BlobTree();

        AIIntent? intent = behaviour.ProposeIntent(blob, 1f);
        Assert.Equal(AIIntentType.CutTree, intent.Value.type);
        Assert.Equal(tree.Position, intent.Value.target);
        Assert.False(blob.swallowmode);

        blob.position = tree.Position;
        int bites = 0;
        for (; bites < 100 && TreeManager.Instance._trees.ContainsKey(tree.CellPosition); bites++)
        {
            Assert.Null(behaviour.ProposeIntent(blob, 1f));
            Assert.True(blob.swallowmode);
        }

        Assert.Equal(30, bites);
    }
}
