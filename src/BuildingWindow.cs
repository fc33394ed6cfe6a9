using UnityEngine;

/// <summary>
/// The shop: one entry, cloned from the inactive template, for each base building of each group.
/// </summary>
public class BuildingWindow : MonoBehaviour
{
    public static BuildingWindow Window;

    public BuildingsItem itemTemplate;

    void Awake()
    {
        Window = this;
    }

    void Start()
    {
        foreach (var group in BuildingsDefinitions.Instance.buildingGroups)
        {
            foreach (var building in group.buildingsList)
            {
                var item = Instantiate(itemTemplate);
                item.transform.SetParent(itemTemplate.transform.parent, false);
                item.SetData(building);
                item.gameObject.SetActive(true);
            }
        }
    }
}
