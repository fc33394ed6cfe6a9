using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Records a building's materials, colours copies of them for the placement states, and puts the
/// recorded ones back.
/// </summary>
public class MaterialsSwapper
{
    List<Renderer> renderers = new List<Renderer>();
    List<Material[]> originals = new List<Material[]>();

    public void SetAsOriginal(GameObject building)
    {
        renderers.Clear();
        originals.Clear();
        foreach (var r in building.GetComponentsInChildren<Renderer>())
        {
            renderers.Add(r);
            originals.Add(r.sharedMaterials);
        }
    }

    public void Restore()
    {
        for (int i = 0; i < renderers.Count; i++)
            renderers[i].sharedMaterials = originals[i];
    }

    public void SetAsSelectedBuilding() { SetColor(Color.green); }
    public void SetAsBlockedBuilding() { SetColor(Color.red); }
    public void SetAsConstructionBuilding() { SetColor(Color.yellow); }

    void SetColor(Color color)
    {
        for (int i = 0; i < renderers.Count; i++)
            renderers[i].sharedMaterials = originals[i].Select(m => new Material(m) { color = color }).ToArray();
    }
}
