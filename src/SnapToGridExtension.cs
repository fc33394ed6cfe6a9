using UnityEngine;

public static class SnapToGridExtension
{
    /// <summary>
    /// x and z rounded to the nearest multiple of gridSize; y is kept.
    /// </summary>
    public static Vector3 SnapToGrid(this Vector3 v, float gridSize)
    {
        return new Vector3(Mathf.Round(v.x / gridSize) * gridSize, v.y, Mathf.Round(v.z / gridSize) * gridSize);
    }
}
