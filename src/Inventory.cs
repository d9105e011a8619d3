/*
 * Counts items per ItemAsset in a dictionary. Add grows a count, Remove shrinks it and drops the
 * entry at zero, and the read members expose a count, a read-only view, or a fresh list of
 * ItemStack snapshots.
 */
using System.Collections.Generic;

public class Inventory
{
    private readonly Dictionary<ItemAsset, int> _items = new Dictionary<ItemAsset, int>();

    public void Add(ItemAsset item, int amount = 1)
    {
        // Null items and non-positive amounts are ignored without any change.
        if (item == null || amount <= 0) return;
        if (_items.ContainsKey(item)) _items[item] += amount;
        else _items[item] = amount;
    }

    public bool Remove(ItemAsset item, int amount = 1)
    {
        // Fails without change when the item is absent or fewer than amount are held; with 3 held,
        // removing 5 returns false and 3 remain.
        if (!_items.TryGetValue(item, out int current) || current < amount) return false;
        current -= amount;
        // An entry that reaches zero is removed, so every stored count is positive.
        if (current <= 0) _items.Remove(item);
        else _items[item] = current;
        return true;
    }

    public int GetCount(ItemAsset item)
        => _items.TryGetValue(item, out int count) ? count : 0;

    public IReadOnlyDictionary<ItemAsset, int> Items => _items;

    /// <summary>
    /// Each call builds new ItemStack objects, so editing them leaves the inventory's counts
    /// untouched.
    /// </summary>
    public List<ItemStack> GetAllItems()
    {
        List<ItemStack> list = new List<ItemStack>();
        foreach (KeyValuePair<ItemAsset, int> pair in _items)
            list.Add(new ItemStack(pair.Key, pair.Value));
        return list;
    }
}

/// <summary>
/// Pairs an asset with an amount and is the element type that GetAllItems returns.
/// </summary>
public class ItemStack
{
    public ItemAsset asset;
    public int amount;

    public ItemStack(ItemAsset asset, int amount)
    {
        this.asset = asset;
        this.amount = amount;
    }
}
