/*
 * Fills one entry of the building list from a BuildingData and shows either its select button or a
 * lock icon, depending on the player's level. SetData has to run before the entry is enabled,
 * because OnEnable reads the stored data.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuildingsItem : PopupOpener
{
    public Image image;
    public Text bname;
    public Text description;
    public GameObject SelectButton;
    public GameObject LockIcon;
    public Text LockLevel;

    private BuildingData bdata;
    public void SetData(BuildingData b)
    {
        image.sprite = b.icon;
        bname.text = b.name;
        description.text = "description";
        bdata = b;
        LockLevel.text = b.unlockLevel.ToString();
    }

    public void OnEnable()
    {
        CheckAvailable();
    }

    public void CheckAvailable()
    {
        // Unlocked once the level reaches unlockLevel; at level 5, a building with unlockLevel 5
        // is selectable.
        if(Player.Instance.Level >= bdata.unlockLevel )
        {
            SelectButton.SetActive(true);
            LockIcon.SetActive(false);
        }else
        {
            SelectButton.SetActive(false);
            LockIcon.SetActive(true);
        }
    }

    public void ShowDetailsInfo()
    {
        var confirmWindowGameObject = OpenPopup();
        // The popup opened through PopupOpener must carry a BuildConfirmDialog.
        var confirmDialog = confirmWindowGameObject.GetComponent<BuildConfirmDialog>();
        confirmDialog.SetData(bdata, null);
    }
}
