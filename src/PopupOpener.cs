using UnityEngine;

/// <summary>
/// Opens a copy of popupPrefab, an inactive template in the canvas, beside the template.
/// </summary>
public class PopupOpener : MonoBehaviour
{
    public GameObject popupPrefab;

    public GameObject OpenPopup()
    {
        var popup = Instantiate(popupPrefab);
        popup.transform.SetParent(popupPrefab.transform.parent, false);
        popup.SetActive(true);
        return popup;
    }
}
