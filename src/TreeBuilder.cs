/*
 * Configures one TreeAsset through chained setters; Build returns that same instance.
 */
using UnityEngine;

public class TreeBuilder
{
    private TreeAsset t;
    public TreeBuilder(string id)
    {
        t = new TreeAsset(id);
    }

    public TreeBuilder SetHealth(int hp)
    {
        t.maxHealth = hp;
        return this;
    }
    public TreeBuilder SetSprite(Sprite sprite)
    {
        t.sprite = sprite;
        return this;
    }
    public TreeBuilder SetBigSprite(bool bigSprite)
    {
        t.bigSprite = bigSprite;
        return this;
    }
    public TreeBuilder AddResource(string resourceId, int amount)
    {
        // Recreates the drop list if the field was set to null, so adding never fails on it.
        if (t.resourcesToAdd == null)
            t.resourcesToAdd = new System.Collections.Generic.List<ResourceDrop>();
        // Drops store the id string only, and the id is not looked up here.
        t.resourcesToAdd.Add(new ResourceDrop
        {
            itemId = resourceId,
            amount = amount
        });
        return this;
    }

    public TreeAsset Build()
    {
        return t;
    }
}
