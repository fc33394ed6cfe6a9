// A plain stand-in for the Unity engine, not Unity: camera, screen, time, input, logging and the assets the scripts name.
// Rendering and animation are not rebuilt: Render, SetTrigger, DrawRay and DrawLine do nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public class Camera : Behaviour
{
    public float fieldOfView = 60;

    public static Camera main => GameObject.FindObjectsOfType<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera");

    public Ray ScreenPointToRay(Vector3 position)
    {
        float tan = MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2);
        var local = new Vector3((2 * position.x / Screen.width - 1) * tan * Screen.width / Screen.height,
            (2 * position.y / Screen.height - 1) * tan, 1);
        return new Ray(transform.position, transform.rotation * local);
    }

    public void Render() { }
}

public static class Screen
{
    public static int width = 800, height = 600;
}

public static class Time
{
    public static float time, deltaTime = 0.02f;
}

public static class Application
{
    public static string persistentDataPath = ".";
}

public struct Touch
{
    public Vector2 position;
}

// The host sets what the player does; a button's release and a key press count in the next frame only, as do axes.
public static class Input
{
    public static Vector3 mousePosition;
    public static Touch[] touches = new Touch[0];
    static bool[] buttons = new bool[3];
    static int[] upFrame = new int[3];
    static Dictionary<KeyCode, int> keyFrame = new Dictionary<KeyCode, int>();
    static Dictionary<string, float> axes = new Dictionary<string, float>();

    public static int touchCount => touches.Length;
    public static bool GetMouseButton(int button) => buttons[button];
    public static bool GetMouseButtonUp(int button) => upFrame[button] == PlayerLoop.frameCount;
    public static bool GetKeyDown(KeyCode key) => keyFrame.TryGetValue(key, out var frame) && frame == PlayerLoop.frameCount;
    public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var value) ? value : 0;

    public static void SetMouseButton(int button, bool down)
    {
        if (buttons[button] && !down)
            upFrame[button] = PlayerLoop.frameCount + 1;
        buttons[button] = down;
    }

    public static void PressKey(KeyCode key) => keyFrame[key] = PlayerLoop.frameCount + 1;
    public static void SetAxis(string axisName, float value) => axes[axisName] = value;
    internal static void EndFrame() => axes.Clear();

    internal static void Reset()
    {
        mousePosition = Vector3.zero;
        touches = new Touch[0];
        buttons = new bool[3];
        upFrame = new int[3];
        keyFrame.Clear();
        axes.Clear();
    }
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
    public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
}

public class Renderer : Component
{
    public Material[] sharedMaterials = new Material[0];
}

public class Material : Object
{
    public Color color = Color.white;
    public Material() { }
    public Material(Material source) { name = source.name; color = source.color; }
}

public class Sprite : Object { }

public class Animator : Behaviour
{
    public void SetTrigger(string name) { }
}
