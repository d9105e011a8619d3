/*
 * Tracks active resource drops in a list; Register ignores duplicates, and GetAllDrops returns
 * that list itself rather than a copy.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResourceDropManager : MonoBehaviour
{
    public static ResourceDropManager Instance;
    private readonly List<ResourceDropView> drops = new();

    private void Awake() => Instance = this;

    public void Register(ResourceDropView drop) {
        if (!drops.Contains(drop)) drops.Add(drop);
    }

    public void Unregister(ResourceDropView drop) {
        drops.Remove(drop);
    }

    public IReadOnlyList<ResourceDropView> GetAllDrops() => drops;
}
