using UnityEngine;

/// <summary>
/// The ground marker at the root of the camera rig: dragging moves it, the rig eases to it and a
/// building being placed follows it.
/// </summary>
public class Cursor : MonoBehaviour
{
    public static Cursor I;

    void Awake()
    {
        I = this;
    }
}
