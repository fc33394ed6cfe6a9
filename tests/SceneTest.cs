/*
 * Base for scene tests: each one points the persistent data path at a new temporary folder,
 * rebuilds the example scene, and deletes the folder afterwards. Tests drive the scene with script
 * lines through Run and read objects back by name. Parallel runs are off because every test
 * changes that shared path and scene.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the example's scene afresh, with its own empty folder for the saved files.
public abstract class SceneTest : IDisposable
{
    /// <summary>
    /// The field initializer creates the folder before the constructor assigns it to the data path.
    /// </summary>
    readonly string dir = Directory.CreateTempSubdirectory().FullName;

    protected const string CloseLogin = "call LoginPopup Popup Close";
    protected const string LongPress = "mouse 400 300\ndown 0\nframes 30\nup 0\nframes 1";
    protected const string Drag = "mouse 400 300\ndown 0\nframes 1\nmouse 400 150\nframes 1\nup 0\nframes 2";
    protected const string Buy = "click MenuButton\nframes 1\ncall Item(Clone) BuildingsItem ShowDetailsInfo\n" +
        "call ShopWindow GameObject SetActive False\ncall BuildConfirmDialog(Clone) BuildConfirmDialog Confirm\nframes 2";

    protected SceneTest()
    {
        Application.persistentDataPath = dir;
        ExampleScene.Build();
    }

    public void Dispose() => Directory.Delete(dir, true);

    protected string DataFile(string name) => Path.Combine(dir, name);

    // The typed lines of the example.
    protected static void Run(params string[] lines)
    {
        // Joining and then splitting lets one argument hold several commands, so Run(Buy, "frames
        // 1") runs seven lines.
        foreach (var line in string.Join("\n", lines).Split('\n'))
            Program.Run(line);
    }

    protected static void Login(string name, string password) =>
        Run($"set Username Text text {name}\nset Password Text text {password}\ncall LoginPopup LoginManager TryLogin");

    protected static GameObject Find(string name) => GameObject.Find(name);
    protected static T Get<T>(string name) => Find(name).GetComponent<T>();
    protected static string TextOf(string name) => Get<Text>(name).text;
    protected static Color ColourOf(GameObject building) => building.GetComponent<Renderer>().sharedMaterials[0].color;
}
