using System;
using UnityEngine;

/// <summary>
/// What the shop, the dialogs and a placed building know of one kind of building.
/// </summary>
[Serializable]
public class BuildingData
{
    public string name;
    public Sprite icon;
    public int unlockLevel;
    public bool haveNightLight;
}

[Serializable]
public class Building : BuildingData
{
    public GameObject prefab;
}

[Serializable]
public class UpgradableBuilding : Building
{
    public Building[] upgrades = new Building[0];
}
