using UnityEngine;

/// <summary>
/// Distances on the map plane (x and y only, z ignored); finding and taking the nearest drop.
/// </summary>
public static class AIUtils
{
    public static float Distance2D(Vector3 a, Vector3 b)
    {
        return Mathf.Sqrt(Distance2DSqr(a, b));
    }

    public static float Distance2DSqr(Vector3 a, Vector3 b)
    {
        float dx = a.x - b.x;
        float dy = a.y - b.y;
        return dx * dx + dy * dy;
    }

    /// <summary>
    /// The nearest registered resource drop within range of the spot, or null.
    /// </summary>
    public static ResourceDropView NearestDrop(Vector3 spot, float range)
    {
        var drops = ResourceDropManager.Instance.GetAllDrops();
        float bestDist = range * range;
        ResourceDropView best = null;

        for (int i = 0; i < drops.Count; i++)
        {
            var drop = drops[i];
            if (drop == null) continue;

            float distSqr = Distance2DSqr(spot, drop.transform.position);
            if (distSqr <= bestDist)
            {
                bestDist = distSqr;
                best = drop;
            }
        }

        return best;
    }

    /// <summary>
    /// Unregisters the drop at once, so no one else takes it before its object is destroyed at the
    /// end of the frame.
    /// </summary>
    public static void TakeDrop(ResourceDropView drop)
    {
        ResourceDropManager.Instance.Unregister(drop);
        Object.Destroy(drop.gameObject);
    }
}
