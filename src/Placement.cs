using UnityEngine;

/// <summary>
/// The building being placed or moved, or null. PlacementUI sets and clears it.
/// </summary>
public static class Placement
{
    public static GameObject objectBeingPlaced;
}
