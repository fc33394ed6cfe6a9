using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One building newly unlocked, in the level-up window.
/// </summary>
public class UnlockedObject : MonoBehaviour
{
    public Image image;
    public Text bname;

    public void SetBuilding(Building b)
    {
        image.sprite = b.icon;
        bname.text = b.name;
    }
}
