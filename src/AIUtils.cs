using UnityEngine;

/// <summary>
/// Distances on the map plane: x and y only, z ignored.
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
}
