/*
 * Publishes two scene objects through a static Instance set in Awake, so other code can reach
 * them.
 */
using UnityEngine;

public class GlobalObjects : MonoBehaviour
{
    public GameObject ManipulateButtons;
    public GameObject buildingDetailInfo;

    public static GlobalObjects Instance;
    private void Awake()
    {
        Instance = this;
    }
}
