// A plain stand-in for the Unity engine, not Unity: box colliders, raycasts and trigger messages.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public class Collider : Component
{
    public bool enabled = true;
    public bool isTrigger;
}

public class BoxCollider : Collider
{
    public Vector3 size = Vector3.one;
    public Vector3 center;

    // The world-space box that holds the rotated collider.
    internal (Vector3 min, Vector3 max) Bounds()
    {
        var q = transform.rotation;
        var c = transform.position + q * center;
        Vector3 ex = q * Vector3.right * (size.x / 2), ey = q * Vector3.up * (size.y / 2), ez = q * Vector3.forward * (size.z / 2);
        var e = new Vector3(Math.Abs(ex.x) + Math.Abs(ey.x) + Math.Abs(ez.x),
            Math.Abs(ex.y) + Math.Abs(ey.y) + Math.Abs(ez.y), Math.Abs(ex.z) + Math.Abs(ey.z) + Math.Abs(ez.z));
        return (c - e, c + e);
    }
}

public struct RaycastHit
{
    public Vector3 point;
    public Collider collider;
}

public static class Physics
{
    internal static HashSet<(BoxCollider, BoxCollider)> contacts = new HashSet<(BoxCollider, BoxCollider)>();

    static BoxCollider[] Boxes() => Object.FindObjectsOfType<BoxCollider>().Where(b => b.enabled).ToArray();

    // The nearest box in the layer mask that the ray enters within maxDistance.
    public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask = -1)
    {
        hitInfo = default;
        float nearest = maxDistance;
        foreach (var box in Boxes())
        {
            if ((layerMask & (1 << box.gameObject.layer)) == 0)
                continue;
            // Rays test the axis-aligned box around the rotated collider, unlike Unity, which
            // tests the rotated box.
            var (min, max) = box.Bounds();
            float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
            for (int axis = 0; axis < 3; axis++)
            {
                float o = Axis(ray.origin, axis), d = Axis(ray.direction, axis), t1 = (Axis(min, axis) - o) / d, t2 = (Axis(max, axis) - o) / d;
                enter = Math.Max(enter, Math.Min(t1, t2));
                exit = Math.Min(exit, Math.Max(t1, t2));
            }
            if (enter >= 0 && enter <= exit && enter <= nearest)
            {
                nearest = enter;
                hitInfo = new RaycastHit { point = ray.GetPoint(enter), collider = box };
            }
        }
        return hitInfo.collider != null;
    }

    static float Axis(Vector3 v, int axis) => axis == 0 ? v.x : axis == 1 ? v.y : v.z;

    static bool Overlap((Vector3 min, Vector3 max) a, (Vector3 min, Vector3 max) b) =>
        a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y && a.min.z < b.max.z && b.min.z < a.max.z;

    // The physics step: OnTriggerEnter and OnTriggerExit, to both sides, when a trigger starts or stops overlapping.
    internal static void Step()
    {
        var boxes = Boxes();
        var bounds = boxes.Select(b => b.Bounds()).ToArray();
        var now = new HashSet<(BoxCollider, BoxCollider)>();
        // Pairs need no Rigidbody here, unlike Unity, where one side must have one for trigger
        // messages.
        for (int i = 0; i < boxes.Length; i++)
            for (int j = i + 1; j < boxes.Length; j++)
                if ((boxes[i].isTrigger || boxes[j].isTrigger) && boxes[i].gameObject != boxes[j].gameObject && Overlap(bounds[i], bounds[j]))
                    now.Add((boxes[i], boxes[j]));
        foreach (var (a, b) in now.Except(contacts).ToList())
            Send(a, b, "OnTriggerEnter");
        foreach (var (a, b) in contacts.Except(now).Where(p => !p.Item1.destroyed && !p.Item2.destroyed).ToList())
            Send(a, b, "OnTriggerExit");
        contacts = now;
    }

    static void Send(BoxCollider a, BoxCollider b, string message)
    {
        foreach (var script in a.GetComponents<MonoBehaviour>())
            PlayerLoop.Send(script, message, b);
        foreach (var script in b.GetComponents<MonoBehaviour>())
            PlayerLoop.Send(script, message, a);
    }
}
