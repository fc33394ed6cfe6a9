using UnityEngine;

/// <summary>
/// The night lights of the buildings, rendered by their own camera.
/// </summary>
public class Environment : MonoBehaviour
{
    public static Environment I;

    public GameObject lightPrefab;
    public Camera lightsCamera;

    void Awake()
    {
        I = this;
    }

    public GameObject AddLight(Vector3 position, GameObject building)
    {
        var nightLight = Instantiate(lightPrefab, position, Quaternion.identity);
        nightLight.transform.SetParent(building.transform);
        return nightLight;
    }

    public void RenderLights()
    {
        lightsCamera.Render();
    }
}
