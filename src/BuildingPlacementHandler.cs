/*
 * Moves one building around the map while the player places, moves or upgrades it, and decides
 * whether it may stay. BuyAndPlace and ModifyPlacement start placement mode, and PlaceAsUpgrade
 * places the building at once. While placing, Update snaps the building to the cursor on the grid
 * and swaps materials when the trigger overlap count turns blocked or clear. TryConfirmPlacement
 * and CancelModification end placement mode: they shrink the colliders that EnterPlacementMode
 * enlarged and restore the materials and the night light. The object must carry a RuntimeBuilding,
 * whose data and state this class reads and writes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BuildingPlacementHandler : MonoBehaviour
{
    public bool placedInEditor = false;
    public bool centeredPivot = false;
    [SerializeField] private Color goodSpotColor;
    [SerializeField] private Color badSpotColor;
    [SerializeField] private Color normalColor;
    [SerializeField] private LayerMask groundMask;

    public int upgradeLevel = 0;
    public bool isBuying = false;
    Camera mainCamera;
    Transform thisTransform;
    [SerializeField] float colorChangeSpeed = 12;

    List<Material> buildingMats = new List<Material>();

    Color currentMatsColor;
    int targetColorIndex = 0;
    bool placing = false;
    Color targetColor;
    bool badSpot => overlaps > 0;
    BuildingData buildingData;

    Vector3 originalPos;
    Quaternion originalRot;

    public Action OnPlaceAction;
    public Action OnCancelAction;


    List<Material> originalMaterials;
    List<Color> initialColors = new List<Color>();
    MaterialsSwapper materialSwapper = new MaterialsSwapper();

    public bool IsPlacing
    {
        get { return placing; }
    }

    [SerializeField] int gridSize = 10;
    RuntimeBuilding runtimeBuilding;
    /// <summary>
    /// Captures the current materials as the set to restore later, so it has to run before any
    /// material swap. It also requires a RuntimeBuilding on the same object and takes that
    /// component's data as the starting building data.
    /// </summary>
    public void Awake()
    {
        mainCamera = Camera.main;
        thisTransform = transform;
        materialSwapper.SetAsOriginal(this.gameObject);
        runtimeBuilding = GetComponent<RuntimeBuilding>();
        buildingData = runtimeBuilding.data;
    }

    void Start()
    {
        // Buildings put into the scene by hand skip placement and go straight to producing, with
        // their original materials and their night light.
        if (placedInEditor)
        {
            print("START FROM EDITOR");
            isBuying = false;
            placing = false;
            runtimeBuilding.state = RuntimeBuilding.State.Produce;
            ResetMaterials();
            EnableNightLight();
        }
    }

    public void ResetMaterials()
    {
        materialSwapper.Restore();
    }
    bool wasBadSpot = false;
    private void Update()
    {
        if (!IsPlacing) return;
        // Follows the Cursor singleton, snapped to the grid.
        transform.position = Cursor.I.transform.position.SnapToGrid(gridSize);
        // Materials are swapped only when the blocked state changes, not every frame; wasBadSpot
        // holds the state from the last swap.
        if (badSpot!=wasBadSpot)
        {
            wasBadSpot = badSpot;
            if (badSpot)
            {
                materialSwapper.SetAsBlockedBuilding();
            }
            else
            {
                materialSwapper.SetAsSelectedBuilding();
            }
        }
    }
    public BuildingData GetBuildingData()
    { 
        return buildingData;
    }
    

    int overlaps = 0;
    /// <summary>
    /// Any trigger contact marks the spot blocked; it clears once the last overlap exits.
    /// </summary>
    private void OnTriggerEnter()
    {
        overlaps++;
    }
    private void OnTriggerExit()
    {
        overlaps--;
    }

    public bool CanBePlaced() {
        return !badSpot;
    }

    public void BuyAndPlace(BuildingData bData)
    {
        // isBuying marks this placement as a purchase, so a later confirmed placement calls
        // RuntimeBuilding.Place.
        isBuying = true;
        EnterPlacementMode(bData, true);
    }
    public void ModifyPlacement()
    {
        // A building still under construction or waiting to be grabbed can't be moved, and the
        // call is ignored.
        if (runtimeBuilding.state == RuntimeBuilding.State.constructing || runtimeBuilding.state == RuntimeBuilding.State.WaitingGrab)
            return;
        isBuying = false;
        EnterPlacementMode(buildingData); 
    }

    public void PlaceAsUpgrade(BuildingData _buildingData, GameObject oldBuilding)
    {
        // Places at once without placement mode. The new data replaces the old one, the building
        // takes the old building's position and rotation, and collider sizes are left untouched.
        isBuying = false;
        placing = false;
        buildingData = _buildingData;
        runtimeBuilding.data = buildingData;
        transform.position = oldBuilding.transform.position;
        transform.rotation = oldBuilding.transform.rotation;

        runtimeBuilding.Place();
        materialSwapper.SetAsConstructionBuilding();
        EnableNightLight();
    }

    public void EnterPlacementMode(BuildingData buildingData, bool overrideDelete = true)
    {
        Debug.Log("entering placement mode");
        // Saved so CancelModification can put the building back.
        originalPos = transform.position;
        originalRot = transform.rotation;

        PlacementUI.Instance.StartPlacing(this.gameObject, overrideDelete);

        runtimeBuilding.data = buildingData;

        this.buildingData = buildingData;
        placing = true;
        // Starts at the ground point under the screen centre; if that ray misses the ground plane,
        // the building keeps its position.
        PlaceObjectOnGrid(thisTransform, new Vector3(Screen.width / 2f, Screen.height / 2f), init: true);
        // Each BoxCollider grows by one unit per axis, so each face moves out half a unit; a box
        // of size (4, 2, 4) becomes (5, 3, 5). TryConfirmPlacement subtracts the same amount, so
        // each entry must be matched by exactly one confirm or cancel, or the boxes keep growing.
        var boxes = GetComponents<BoxCollider>();
        foreach (var box in boxes)
            box.size += Vector3.one;

        materialSwapper.SetAsSelectedBuilding();
        // The light is hidden while placing and shown again when placement ends.
        DisableNightLight();
        
    }
    
    public bool TryConfirmPlacement(bool overrideCheck = false)
    {
        // overrideCheck skips the blocked check, OnPlaceAction and Place. Cancelling uses it to
        // leave placement mode.
        if (!overrideCheck && badSpot)
            return false;

        // Undoes the enlargement from EnterPlacementMode.
        var boxes = GetComponents<BoxCollider>();
        foreach (var box in boxes)
            box.size -= Vector3.one;

        placing = false;

        if (OnPlaceAction != null && !overrideCheck)
        {
            OnPlaceAction();
        }
        // Set before the branch below, so only the purchase path keeps these materials.
        materialSwapper.SetAsConstructionBuilding();

        // Only a confirmed purchase calls Place. A move just restores the normal materials.
        if (isBuying && !overrideCheck)
        {
            runtimeBuilding.Place();
        }
        else
        {
            ResetMaterials();
        }

        EnableNightLight();
        return true;
    }

    public void CancelModification()
    {
        // Position and rotation return to the values captured when placement mode started, before
        // OnCancelAction runs.
        transform.position = originalPos;
        transform.rotation = originalRot;
        print("cancelling modification, returning original pos/rot");
        if (OnCancelAction != null)
        {
            OnCancelAction();
        }
        // Confirms with override so the colliders shrink back and placing ends without firing
        // OnPlaceAction or placing a purchase.
        TryConfirmPlacement(true);
        ResetMaterials();
        EnableNightLight();
    }

    /// <summary>
    /// Casts the screen point onto the horizontal plane through the world origin (y = 0), not onto
    /// ground colliders, then snaps the hit to the grid. A ray that is parallel to the plane or
    /// points away from it leaves targetObj where it is.
    /// </summary>
    private void PlaceObjectOnGrid(Transform targetObj, Vector3 screenPosition, bool init = false)
    {
        Ray ray = mainCamera.ScreenPointToRay(screenPosition);
        float distance;
        Plane plane = new Plane(Vector3.up, Vector3.zero);
        if (plane.Raycast(ray, out distance))
        {
            targetObj.position = ray.GetPoint(distance).SnapToGrid(gridSize);
        }
    }

    /// <summary>
    /// While placing, a drag stops the camera rig from following the cursor and moves the building
    /// to the ground point under the mouse. CameraManager.LateUpdate sets CanMove back once the
    /// button is released.
    /// </summary>
    private void _OnMouseDrag()
    {
        if (!IsPlacing)
            return;
        CameraManager.CanMove = false;
        PlaceObjectOnGrid(thisTransform, Input.mousePosition);
    }


    GameObject nightLight = null;
    /// <summary>
    /// Shows the existing light if one was made before. Otherwise it creates one, but only when the
    /// data asks for a night light, and reuses it afterwards. RenderLights runs after each change.
    /// </summary>
    private void EnableNightLight()
    {
        if (nightLight != null)
        {
            nightLight.SetActive(true);
            Environment.I.RenderLights();
        }
        else if (buildingData != null && buildingData.haveNightLight)
        {
            nightLight = Environment.I.AddLight(transform.position, gameObject);
            Environment.I.RenderLights();
        }
    }

    private void DisableNightLight()
    {
        if (nightLight != null)
        {
            nightLight.SetActive(false);
            Environment.I.RenderLights();
        }
    }
}
