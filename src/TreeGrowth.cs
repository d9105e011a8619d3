/*
 * Keeps every living tree in two places: by cell in _trees for damage lookups, and in
 * 16-by-16-cell buckets for nearby searches. SpawnTree creates the object and registers it in
 * both. DamageTree lowers health and, at zero or below, plays the fall, spawns drops and calls
 * RemoveTree, which unlinks it from both. FindNearestTree searches only buckets near an actor and
 * skips trees another actor is chopping.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;
using System.Linq;
using MapGen;

public class TreeManager : MonoBehaviour
{
    /// <summary>
    /// Keyed by cell, so a cell holds at most one entry; spawning again on a cell replaces it here.
    /// </summary>
    public Dictionary<Vector3Int, TreeInstance> _trees = new();

    public static TreeManager Instance;

    public Color shadowColor = new Color(0f, 0f, 0f, 0.35f);
    public Vector2 shadowOffset = new Vector2(0f, -0.25f);
    public float shadowScaleMultiplier = 0.75f;

    private Dictionary<Vector2Int, List<TreeInstance>> _treeBuckets = new();
    private int bucketSize = 16; // size of a bucket

    private void Awake()
    {
        Instance = this;
    }

    public void SpawnTree(TreeAsset asset, Vector3Int cellPos, Tilemap tilemap, Transform parent)
    {
        var pos = tilemap.GetCellCenterWorld(cellPos);

        // --- TREE PARENT ---
        var go = new GameObject("tree_" + asset.id);
        go.AddComponent<TreeView>();
        // --- MAIN TREE IMAGE ---
        var sr = go.AddComponent<SpriteRenderer>();
        sr.sprite = asset.sprite;
        sr.sortingOrder = 10;

        go.transform.SetParent(parent);
        pos.z = tilemap.transform.position.z - 0.1f;
        go.transform.position = pos;

        // TreeInstance reads the transform position, so the object must be positioned before this
        // line.
        _trees[cellPos] = new TreeInstance(asset, go, asset.maxHealth, cellPos);

        if (asset.bigSprite)
        {
            // --- SCALE ---
            Sprite spr = sr.sprite;
            float ppu = spr.pixelsPerUnit;

            float realWidth = spr.rect.width / ppu;
            float realHeight = spr.rect.height / ppu;

            float targetBase = 16f / ppu;
            float targetHeight = 30f / ppu;
        }
        else
        {
            // Sprites not marked big are scaled sixteen times on every axis.
            go.transform.localScale = Vector3.one * 16;
        }
        
        Vector2Int bucket = GetBucket(cellPos);
        if (!_treeBuckets.TryGetValue(bucket, out var list))
        {
            list = new List<TreeInstance>();
            _treeBuckets[bucket] = list;
        }
        list.Add(_trees[cellPos]);
    }

    /// <summary>
    /// For example, cell (35, -1) lands in bucket (2, -1).
    /// </summary>
    Vector2Int GetBucket(Vector3Int cellPos)
    {
        // Rounds down like FindNearestTree, so negative cells land in the bucket it searches.
        return new Vector2Int(Mathf.FloorToInt(cellPos.x / (float)bucketSize), Mathf.FloorToInt(cellPos.y / (float)bucketSize));
    }

    public TreeInstance FindNearestTree(Actor actor, float detectionRange)
    {
        // Starting at the range squared limits results to trees strictly inside detectionRange;
        // null means no tree qualified.
        float bestSqrDist = detectionRange * detectionRange;
        TreeInstance best = null;

        Vector3Int actorCell = MapBox.instance.tilemap.WorldToCell(actor.position);
        Vector2Int centerBucket = new Vector2Int(
            Mathf.FloorToInt(actorCell.x / (float)bucketSize),
            Mathf.FloorToInt(actorCell.y / (float)bucketSize)
        );

        // The range is divided by the bucket width: a range of 20 gives radius 2, so a 5 by 5
        // block of buckets around the actor's bucket is searched.
        int bucketRadius = Mathf.CeilToInt(detectionRange / bucketSize);

        // Loop only relevant buckets
        for (int x = centerBucket.x - bucketRadius; x <= centerBucket.x + bucketRadius; x++)
        {
            for (int y = centerBucket.y - bucketRadius; y <= centerBucket.y + bucketRadius; y++)
            {
                Vector2Int bucket = new Vector2Int(x, y);
                if (_treeBuckets.TryGetValue(bucket, out var list))
                {
                    foreach (var tree in list)
                    {
                        // A tree already claimed by this same actor stays a candidate.
                        if (tree.currentChopper != null && tree.currentChopper != actor)
                            continue;

                        float sqrDist = AIUtils.Distance2DSqr(actor.position, tree.Position);
                        if (sqrDist < bestSqrDist)
                        {
                            bestSqrDist = sqrDist;
                            best = tree;
                        }
                    }
                }
            }
        }

        return best;
    }

    /// <summary>
    /// Clears the chopper and destroys the object before unlinking, unless it is falling over,
    /// when its FadeAndDelete destroys it. Empty buckets are deleted so the dictionary keeps no
    /// dead keys.
    /// </summary>
    public void RemoveTree(TreeInstance tree)
    {
        _trees.Remove(tree.CellPosition);
        tree.currentChopper = null;
        if (tree.gameObject != null && tree.gameObject.GetComponent<FadeAndDelete>() == null)
            GameObject.Destroy(tree.gameObject);

        // The bucket is derived from the cell the same way SpawnTree did, so the instance is found
        // in the list it was added to.
        Vector2Int bucket = GetBucket(tree.CellPosition);
        if (_treeBuckets.TryGetValue(bucket, out var list))
        {
            list.Remove(tree);
            if (list.Count == 0)
                _treeBuckets.Remove(bucket);
        }
    }

    public void DamageTree(Vector3Int pos, int dmg, TreeInstance tree, Actor actor = null)
    {
        // Hits on a cell with no registered tree do nothing.
        if (!_trees.TryGetValue(pos, out var t)) return;

        t.health -= dmg;
        
        t.Shake();

        if (t.health <= 0)
        {
            // Only an actor with a province gets the gold, and only if an item with id "gold"
            // exists.
            if (actor?.province != null)
            {
                var goldItem = AssetManager.Instance.items.Find(i => i.id == "gold");
                if (goldItem != null)
                {
                    actor.inventory.Add(goldItem, 1500);
                }
            }
            
            // FallOver runs before RemoveTree, so if the object has a FadeAndDelete by then,
            // RemoveTree leaves its destruction to that component.
            t.FallOver();
            OnTreeDestroyed(tree);
            RemoveTree(tree);
        }
    }

    void OnTreeDestroyed(TreeInstance tree)
    {
        if (tree.asset == null) return;

        // Each drop spawns one object per unit of its amount at the tree's position; drops naming
        // unknown items are skipped.
        foreach (var drop in tree.asset.resourcesToAdd)
        {
            var item = AssetManager.Instance.items.FirstOrDefault(i => i.id == drop.itemId);
            if (item != null)
            {
                for (int i = 0; i < drop.amount; i++)
                {
                    ResourceDropSpawner.Spawn(item, tree.Position);
                }
            }
        }
    }
}

public class TreeInstance
{
    public TreeAsset asset;
    public GameObject gameObject;
    public int health;

    public Vector3 Position;
    public Vector3Int CellPosition;

    Coroutine _shakeCoroutine;
    public TreeView TreeComponent = null;

    public Actor currentChopper;

    public TreeInstance(TreeAsset a, GameObject go, int hp, Vector3Int cellPos)
    {
        asset = a;
        gameObject = go;
        TreeComponent = go.GetComponent<TreeView>();
        health = hp;
        // Position is copied once here and is not updated if the object later moves.
        Position = go.transform.position;
        CellPosition = cellPos;
        currentChopper = null;
    }

    /// <summary>
    /// A tree whose GameObject has no TreeView makes this a no-op.
    /// </summary>
    public void Shake()
    {
        TreeComponent?.Shake();
    }

    public void FallOver()
    {
        TreeComponent?.FallOver();
    }
}
