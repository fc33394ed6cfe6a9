using UnityEngine;

/// <summary>
/// The confirm, cancel and delete buttons shown while a building is placed or moved. Its popup is
/// the delete confirmation.
/// </summary>
public class PlacementUI : PopupOpener
{
    public static PlacementUI Instance;

    public GameObject panel;
    public GameObject deleteButton;

    private BuildingPlacementHandler handler;

    void Awake()
    {
        Instance = this;
    }

    public void StartPlacing(GameObject building, bool overrideDelete)
    {
        handler = building.GetComponent<BuildingPlacementHandler>();
        Placement.objectBeingPlaced = building;
        panel.SetActive(true);
        deleteButton.SetActive(overrideDelete);
    }

    public void Confirm()
    {
        if (handler.TryConfirmPlacement())
            EndPlacing();
    }

    public void Cancel()
    {
        // A purchase is dropped; a move goes back to where it was.
        if (handler.isBuying)
            Destroy(handler.gameObject);
        else
            handler.CancelModification();
        EndPlacing();
    }

    public void Delete()
    {
        var building = handler.gameObject;
        OpenPopup().GetComponent<DeleteConfirmation>().deleteAction = () =>
        {
            Destroy(building);
            EndPlacing();
        };
    }

    void EndPlacing()
    {
        Placement.objectBeingPlaced = null;
        panel.SetActive(false);
    }
}
