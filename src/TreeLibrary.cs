/*
 * Builds the fixed set of tree assets with TreeBuilder and keeps them in a static list. Three
 * trees yield 15 wood each; the four cacti have 5 health, set the big-sprite flag and add no
 * resources. Sprites load from Resources under trees/<id>.
 */
using System.Collections.Generic;
using UnityEngine;

public static class TreeLibrary
{
    private static List<TreeAsset> _trees = new List<TreeAsset>();

    /// <summary>
    /// Exposes the list itself, so callers can add or remove trees.
    /// </summary>
    public static List<TreeAsset> Trees => _trees;

    /// <summary>
    /// Appends without clearing the list first, so calling it twice duplicates every tree.
    /// </summary>
    public static void RegisterTrees()
    {
        // Each chain sets health, sprite and the big-sprite flag before Build; a missing sprite
        // file loads as null.
        var whip = new TreeBuilder("whip")
            .SetHealth(60)
            .SetSprite(Resources.Load<Sprite>("trees/whip"))
            .SetBigSprite(false)
            .AddResource("wood", 15)
            .Build();
        _trees.Add(whip);

        var whirly = new TreeBuilder("whirly")
            .SetHealth(80)
            .SetSprite(Resources.Load<Sprite>("trees/whirly"))
            .SetBigSprite(false)
            .AddResource("wood", 15)
            .Build();
        _trees.Add(whirly);

        var wisp = new TreeBuilder("wisp")
            .SetHealth(40)
            .SetSprite(Resources.Load<Sprite>("trees/wisp"))
            .SetBigSprite(false)
            .AddResource("wood", 15)
            .Build();
        _trees.Add(wisp);

        var cacti1 = new TreeBuilder("cacti1")
            .SetHealth(5)
            .SetSprite(Resources.Load<Sprite>("trees/cacti1"))
            .SetBigSprite(true)
            .Build();
        _trees.Add(cacti1);

        var cacti2 = new TreeBuilder("cacti2")
            .SetHealth(5)
            .SetSprite(Resources.Load<Sprite>("trees/cacti2"))
            .SetBigSprite(true)
            .Build();
        _trees.Add(cacti2);

        var cacti3 = new TreeBuilder("cacti3")
            .SetHealth(5)
            .SetSprite(Resources.Load<Sprite>("trees/cacti3"))
            .SetBigSprite(true)
            .Build();
        _trees.Add(cacti3);

        var cacti4 = new TreeBuilder("cacti4")
            .SetHealth(5)
            .SetSprite(Resources.Load<Sprite>("trees/cacti4"))
            .SetBigSprite(true)
            .Build();
        _trees.Add(cacti4);
    }
}
