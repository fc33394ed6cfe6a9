using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Plays Unity's part: builds the scene, then runs frames and turns each typed line into what a player does.
public static class Program
{
    public static void Main()
    {
        Application.persistentDataPath = Directory.GetCurrentDirectory();
        ExampleScene.Build();
        string line;
        while ((line = Console.ReadLine()) != null)
            Run(line);
    }

    public static void Run(string line)
    {
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0)
            return;
        try
        {
            switch (w[0])
            {
                case "frames":
                    for (int i = int.Parse(w[1]); i > 0; i--)
                        PlayerLoop.Frame();
                    break;
                case "mouse":
                    Input.mousePosition = new Vector3(Number(w[1]), Number(w[2]));
                    break;
                case "down":
                case "up":
                    Input.SetMouseButton(int.Parse(w[1]), w[0] == "down");
                    break;
                case "axis":
                    Input.SetAxis(string.Join(" ", w[1..^1]), Number(w[^1]));
                    break;
                case "touch":
                    Input.touches = Enumerable.Range(0, (w.Length - 1) / 2)
                        .Select(i => new Touch { position = new Vector2(Number(w[1 + 2 * i]), Number(w[2 + 2 * i])) }).ToArray();
                    break;
                case "key":
                    Input.PressKey(Enum.Parse<KeyCode>(char.IsDigit(w[1][0]) ? "Alpha" + w[1] : w[1], true));
                    break;
                case "click":
                    foreach (var handler in Find(w[1]).GetComponents<IPointerClickHandler>())
                        handler.OnPointerClick(new PointerEventData());
                    break;
                case "call":
                    var target = Target(w[1], w[2]);
                    var method = target.GetType().GetMethods().First(m => m.Name == w[3] && m.GetParameters().Length == w.Length - 4);
                    method.Invoke(target, method.GetParameters().Select((p, i) => Convert.ChangeType(w[4 + i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray());
                    break;
                case "set":
                    var component = Target(w[1], w[2]);
                    var field = ExampleScene.Field(component, w[3]);
                    field.SetValue(component, Convert.ChangeType(string.Join(" ", w[4..]), field.FieldType, CultureInfo.InvariantCulture));
                    break;
                case "show":
                    foreach (var go in w.Length > 1 ? new[] { Find(w[1]) } : PlayerLoop.Objects.Where(g => g.transform.parent == null).ToArray())
                        Show(go.transform, 0, w.Length > 1);
                    break;
                default:
                    Console.WriteLine("unknown line: " + line);
                    break;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("cannot do '" + line + "': " + (e.InnerException ?? e).Message);
        }
    }

    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    // An object by name, active ones first; NAME#K is the K-th of that name.
    static GameObject Find(string name)
    {
        var parts = name.Split('#');
        var found = PlayerLoop.Objects.Where(g => g.name == parts[0]).OrderBy(g => !g.activeInHierarchy).ToList();
        int index = parts.Length > 1 ? int.Parse(parts[1]) - 1 : 0;
        return index < found.Count ? found[index] : throw new Exception("no object named " + name);
    }

    static object Target(string name, string component)
    {
        var go = Find(name);
        return component == "GameObject" ? go
            : go.GetComponents<Component>().FirstOrDefault(c => c.GetType().Name == component) ?? throw new Exception(name + " has no " + component);
    }

    // The active hierarchy: names, texts, slider values, each building's position, y rotation, state and colour,
    // and below a named object the local transforms.
    static void Show(Transform t, int depth, bool transforms)
    {
        if (!t.gameObject.activeSelf)
            return;
        var line = new string(' ', depth * 2) + t.name;
        var text = t.GetComponent<Text>();
        if (text != null && text.enabled)
            line += " \"" + text.text.Replace("\n", "\\n") + "\"";
        var slider = t.GetComponent<Slider>();
        if (slider != null)
            line += $" {slider.value:F2}";
        var building = t.GetComponent<RuntimeBuilding>();
        if (building != null)
            line += $" at {t.position} rot {t.eulerAngles.y:F0} {building.state} {t.GetComponent<Renderer>().sharedMaterials[0].color}";
        else if (transforms)
            line += $" local {t.localPosition} rot {t.localEulerAngles}";
        Console.WriteLine(line);
        foreach (Transform child in t)
            Show(child, depth + 1, transforms);
    }
}
