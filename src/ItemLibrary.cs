using System.Collections.Generic;
using UnityEngine;

public static class ItemLibrary
{
    public static List<ItemAsset> Items => _items;
    static List<ItemAsset> _items = new List<ItemAsset>();

    /// <summary>
    /// Wood is a Resource, so actors hand it to their province; gold is a Currency and stays with
    /// the actor. Call once, because repeat calls append duplicates.
    /// </summary>
    public static void RegisterItems()
    {
        var WOOD = new ItemBuilder("wood")
        .SetName("Wood")
        .SetIcon(Resources.Load<Sprite>("items/wood"))
        .SetType(ItemType.Resource)
        .Build();
        _items.Add(WOOD);

        var GOLD = new ItemBuilder("gold")
        .SetName("Gold")
        .SetIcon(Resources.Load<Sprite>("items/gold"))
        .SetType(ItemType.Currency)
        .Build();
        _items.Add(GOLD);
    }
}
