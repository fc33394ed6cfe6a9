/*
 * Holds the catalogue of buildings, arranged in named groups of upgradable buildings that each
 * carry their upgrades, and answers lookups over it by display name or prefab name. A single scene
 * instance publishes itself through Instance in Awake. Lookups walk groups, then buildings, then
 * upgrades, and return the first match or null.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class BuildingArrayHolder
{
    public string buildingsGroupName;
    public UpgradableBuilding[] buildingsList;

}

public class BuildingsDefinitions : MonoBehaviour
{
    public BuildingArrayHolder[] buildingGroups;

    public static BuildingsDefinitions Instance { get; private set; }

    public void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Yields each building's upgrades first and then the building itself. The sequence is untyped,
    /// so callers cast each item to Building.
    /// </summary>
    public IEnumerable AllBuildingsIter() {

        foreach(var buildingGroup in buildingGroups)
        {
            foreach(var building in buildingGroup.buildingsList)
            {
                foreach(var upgrade in building.upgrades)
                {
                    yield return upgrade;
                }
                yield return building;
            }
        }
    }

    public Building GetBuildingByName(string buildingName)
    {
        foreach (var buildingGroup in buildingGroups)
        {
            foreach (var building in buildingGroup.buildingsList)
            {
                // Checks the base building before its upgrades, unlike AllBuildingsIter, so a name
                // shared by both resolves to the base.
                if(building.name == buildingName)
                {
                    return building;
                }
                foreach (var upgrade in building.upgrades)
                {
                    if (upgrade.name == buildingName)
                    {
                        return upgrade;
                    }
                }
            }
        }
        return null;
    }
    public Building GetBuildingByPrefabName(string pName)
    {
        // Matches on the prefab's name, which MapLoader uses with saved names stripped of the
        // clone suffix. In iteration order, an upgrade is tested before its base building.
        foreach(var b in this.AllBuildingsIter())
        {
            if (((Building)b).prefab.name == pName)
            {
                return (Building)b;
            }
        }
        return null;
    }
    /// <summary>
    /// Searches the given list by name and returns null when absent.
    /// </summary>
    public Building GetBuildingFromList(Building[] listOfBuildings, string buildingName)
    {
        foreach (Building b in listOfBuildings)
        {
            if (b.name == buildingName)
            {
                return b;
            }
        }
        return null;
    }

    public Building[] GetAllBuildings() {
        // Cast throws if any yielded item isn't a Building.
        return this.AllBuildingsIter().Cast<Building>().ToArray<Building>();
    }

}
