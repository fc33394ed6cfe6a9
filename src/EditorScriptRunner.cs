/*
 * Lets a designer swap the third and fourth building groups of the BuildingsDefinitions on the
 * same object by ticking runNow in the editor.
 */
using UnityEngine;
using UnityEngine.UI;

public class EditorScriptRunner : MonoBehaviour
{
    public bool runNow = false;

    public void OnDrawGizmos ()
    {
        if (!runNow)
            return;

        // Cleared first so the swap runs once per tick; OnDrawGizmos otherwise repeats on every
        // gizmo redraw.
        runNow = false;
        SwapArrayEntries();
    }

    void SwapArrayEntries()
    {
        var defs = GetComponent<BuildingsDefinitions>();
        
        var list = defs.buildingGroups;
        // Needs at least four groups.
        var group3 = list[3];
        list[3] = list[2];
        list[2] = group3;
        
    }
}
