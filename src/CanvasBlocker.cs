/*
 * Reports whether any direct child of this object is active in itself and not listed in
 * IgnoredObjects. Instance is set in Start, so it isn't available during other objects' Awake.
 */
using UnityEngine;
using System.Linq;

public class CanvasBlocker : MonoBehaviour
{
    public Transform[] IgnoredObjects;

    public static CanvasBlocker Instance;

    // Use this for initialization
    void Start()
    {
        Instance = this;
    }

    public bool IsBlocked()
    {
        foreach (Transform t in transform)
        {
            if (!IgnoredObjects.Contains(t) && t.gameObject.activeSelf)
            {
                return true;
            }
        }
        return false;
    }
}
