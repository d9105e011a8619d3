/*
 * Builds a BiomeAsset on one instance that Build returns uncopied; expansion costs resolve item
 * ids through AssetManager when they are added.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BiomeBuilder
{
    private BiomeAsset b;
    public BiomeBuilder(string id)
    {
        b = new BiomeAsset(id);
    }

    public BiomeBuilder SetFarColor(string hex)
    {
        b.farColorHex = hex;
        return this;
    }
    public BiomeBuilder SetFarColor2(string hex)
    {
        b.farColorHex2 = hex;
        return this;
    }
    public BiomeBuilder AddTile(Sprite s)
    {
        if (s != null)
            b.tileSprites.Add(s);
        return this;
    }

    /// <summary>
    /// Replaces the list with a copy of sprites, dropping sprites added earlier by AddTile; nulls
    /// are kept here, unlike in AddTile.
    /// </summary>
    public BiomeBuilder SetTiles(IEnumerable<Sprite> sprites)
    {
        b.tileSprites = sprites.ToList();
        return this;
    }

    public BiomeBuilder SetTrees(params string[] ids)
    {
        // Keeps the caller's array itself, not a copy.
        b.treeIds = ids;
        return this;
    }

    public BiomeBuilder SetSparse(bool sparse)
    {
        b.sparse = sparse;
        return this;
    }

    /// <summary>
    /// The lookup runs now, so the item must already be in AssetManager's items; an unknown id
    /// still adds a cost with a null resource.
    /// </summary>
    public BiomeBuilder AddResource(string resourceId, int amount)
    {
        // Find the resource item from AssetManager by id
        ItemAsset resource = AssetManager.Instance.items.FirstOrDefault(i => i.id == resourceId);

        // Add the resource and amount to the biome's expansion cost list
        b.expansionCosts.Add(new BiomeResourceCost
        {
            resource = resource,
            amount = amount
        });

        return this;
    }



    public BiomeAsset Build()
    {
        return b;
    }
}
