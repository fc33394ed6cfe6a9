using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows one building; confirming buys it and starts placing it, or, for an upgrade, puts it in
/// place of the old building.
/// </summary>
public class BuildConfirmDialog : MonoBehaviour
{
    public Image image;
    public Text bname;

    private BuildingData bdata;
    private GameObject upgradedBuilding;

    public void SetData(BuildingData b, GameObject upgradedBuilding)
    {
        image.sprite = b.icon;
        bname.text = b.name;
        bdata = b;
        this.upgradedBuilding = upgradedBuilding;
    }

    public void Confirm()
    {
        var building = Instantiate(BuildingsDefinitions.Instance.GetBuildingByName(bdata.name).prefab);
        var handler = building.GetComponent<BuildingPlacementHandler>();
        if (upgradedBuilding == null)
        {
            handler.BuyAndPlace(bdata);
        }
        else
        {
            handler.PlaceAsUpgrade(bdata, upgradedBuilding);
            Destroy(upgradedBuilding);
        }
        GetComponent<Popup>().Close();
    }
}
