/*
 * Spawns a bobbing pickup within 0.2 units of the position; the icon is set before
 * ResourceDropView.Init because Init reads that sprite to scale the object.
 */
using UnityEngine;

[System.Serializable]
public class ResourceDrop {
    public string itemId;
    public int amount;
}

public static class ResourceDropSpawner {
    public static void Spawn(ItemAsset item, Vector3 position) {
        var go = new GameObject("Drop_" + item.displayName) {
            transform = { position = position + Random.insideUnitSphere * 0.2f }
        };

        var sr = go.AddComponent<SpriteRenderer>();
        sr.sprite = item.icon;
        sr.sortingOrder = 5;

        var view = go.AddComponent<ResourceDropView>();
        view.Init(item);
    }
}
