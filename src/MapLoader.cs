/*
 * Saves and restores placed buildings in a binary file under Application.persistentDataPath.
 * SaveMap, bound to the 1 key, records each root-level building's prefab name, x and z position
 * and y rotation. LoadMap runs in Start, reads every record and instantiates the matching prefab.
 * The file holds an Int32 count followed by one record per building. LoadMap depends on
 * BuildingsDefinitions.Instance, which is set in Awake and so exists before this Start.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class MapLoader : MonoBehaviour
{
    public GameObject baseMap;
    public static GameObject baseMapExternal;

    private string userDataMap;
    public GameObject confirmObject;

    private string outputFile = "/mapData";

    private void Start()
    {
        LoadMap();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            SaveMap();
        }
    }

    public void RemoveMap()
    {
        // File.Delete raises no error when the file is absent.
        File.Delete(Application.persistentDataPath + outputFile);
    }

    public void SaveMap()
    {
        Debug.Log("saving map");
        List<buildingSaveData> buildingList = new List<buildingSaveData>();
        foreach (var b in FindObjectsOfType<BuildingPlacementHandler>())
        {
            Transform t = b.transform;
            // Only objects without a parent are saved.
            if (t.parent == null)
                buildingList.Add(new buildingSaveData(t));
        }
        // FileMode.Create replaces any earlier save.
        using (Stream stream = File.Open(Application.persistentDataPath + outputFile, FileMode.Create))
        using (BinaryWriter writer = new BinaryWriter(stream))
        {
            writer.Write(buildingList.Count);
            foreach (var building in buildingList)
            {
                building.Write(writer);
            }
        }
        Debug.Log("map saved");
        confirmObject.SetActive(true);
    }

    void LoadMap()
    {
        try
        {
            // FileMode.Open throws when no save exists, and the catch below then only logs.
            using (Stream stream = File.Open(Application.persistentDataPath + outputFile, FileMode.Open))
            using (BinaryReader reader = new BinaryReader(stream))
            {
                int count = reader.ReadInt32();
                List<buildingSaveData> buildingList = new List<buildingSaveData>();
                // All records are read before any object is made, so a truncated file creates no
                // buildings.
                for (int i = 0; i < count; i++)
                {
                    buildingList.Add(buildingSaveData.Read(reader));
                }

                foreach (var building in buildingList)
                {
                    building.RecreateObject();
                }
            }
            Debug.Log("map loaded");

        }
        catch (Exception)
        {
            Debug.Log("error loading map");
        }
    }

    //serializable classes:
    [Serializable]
    private class buildingSaveData
    {
        public string objID;
        float posx, posz;
        int yrot;

        /// <summary>
        /// Used only by Read, which fills the fields from the stream.
        /// </summary>
        private buildingSaveData()
        {
        }

        public buildingSaveData(Transform t)
        {
            // Instantiated copies carry the "(Clone)" suffix; removing it leaves the prefab name
            // that GetBuildingByPrefabName matches on load.
            this.objID = t.name.Replace("(Clone)", string.Empty);
            this.posx = t.position.x;
            this.posz = t.position.z;
            // Rounded to whole degrees. Example: 89.9 is saved as 90.
            this.yrot = Mathf.RoundToInt(t.eulerAngles.y);
        }

        /// <summary>
        /// Field order here must match Read: a length-prefixed string, two Singles and one Int32.
        /// </summary>
        public void Write(BinaryWriter writer)
        {
            writer.Write(objID ?? string.Empty);
            writer.Write(posx);
            writer.Write(posz);
            writer.Write(yrot);
        }

        public static buildingSaveData Read(BinaryReader reader)
        {
            buildingSaveData data = new buildingSaveData();
            data.objID = reader.ReadString();
            data.posx = reader.ReadSingle();
            data.posz = reader.ReadSingle();
            data.yrot = reader.ReadInt32();
            return data;
        }

        public void RecreateObject()
        {
            // Height is always 0, and rotation is only about y. A name with no matching prefab
            // makes the lookup return null and throw here; LoadMap's catch logs it, and later
            // records aren't recreated.
            Instantiate(BuildingsDefinitions.Instance.GetBuildingByPrefabName(this.objID).prefab,
                  new Vector3(posx, 0, posz), Quaternion.Euler(0, yrot, 0));

        }
    }
}
