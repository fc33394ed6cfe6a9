using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// One test a job, started as the player or the game starts it.
public class JobTests : SceneTest
{
    /// <summary>
    /// Only the username, password and SignUp call; nothing here closes the popup, so later steps
    /// run with it open.
    /// </summary>
    const string SignUp = "set Username Text text Bob\nset Password Text text secret\ncall LoginPopup LoginManager SignUp";

    [Fact]
    public void SignUpSavesTheHashedLoginAndClosesThePopupASecondLater()
    {
        Run(SignUp);
        var lines = File.ReadAllLines(DataFile("loginData"));
        // The name is kept as typed, and the second and third lines are Base64 that decodes to 32
        // and 16 bytes.
        Assert.Equal(("Bob", 32, 16), (lines[0], Convert.FromBase64String(lines[1]).Length, Convert.FromBase64String(lines[2]).Length));
        Assert.NotNull(Find("SuccessText"));
        // After 45 frames the popup is still open and after 55 it is gone, which brackets the
        // one-second close.
        Run("frames 45");
        Assert.NotNull(Find("LoginPopup"));
        Run("frames 10");
        Assert.Null(Find("LoginPopup"));
    }

    [Fact]
    public void LogInTakesTheNameInAnyCaseAndTheExactPassword()
    {
        Run(SignUp);
        // Rebuilding the scene keeps this test's folder, so the login below reads the file SignUp
        // wrote.
        ExampleScene.Build();
        Login("BOB", "secret");
        // The welcome text and uname use the stored spelling, not the typed BOB.
        Assert.Equal(("Welcome\nBob", true, "Bob"), (TextOf("LoginStartText"), LoginInfo.isLoggedIn, LoginInfo.uname));
        Assert.Null(Find("LoginPopup"));
    }

    [Fact]
    public void HudShowsThePlayer()
    {
        Run("set Player Player Exp 25\nframes 1");
        // 25 of the 100 experience needed at level 1 fills a quarter of the slider.
        Assert.Equal(0.25f, Get<Slider>("ExpSlider").value);
        Assert.Equal(new[] { "20", "1", "25/100", "5", "500", "40", "60", "30" },
            new[] { "Energy", "Level", "Exp", "Diamonds", "Coins", "Food", "Wood", "Stone" }.Select(TextOf));
    }

    [Fact]
    public void ExperienceAtTheNeedPassesTheLevel()
    {
        // Energy starts below the level-up value so that the refill to 20 shows.
        Player.Instance.energy.count = 3;
        Run("call LevelingSystem LevelingSystem AddExp 100");
        // Exactly 100 passes level 1 with nothing left over, and level 2 then needs 200.
        Assert.Equal((2, 0, 20), (Player.Instance.Level, Player.Instance.Exp, Player.Instance.energy.count));
        Assert.NotNull(Find("LevelUpWindow(Clone)"));
        Assert.Equal("0/200", TextOf("Exp"));
    }

    [Fact]
    public void LevelUpWindowListsTheBuildingsOfTheNewLevel()
    {
        Run("call LevelingSystem LevelingSystem AddExp 100\nframes 1");
        var unlocked = Find("LevelUpWindow(Clone)").GetComponentsInChildren<UnlockedObject>();
        Assert.Equal(new[] { "Villa", "Market" }, unlocked.Select(u => u.bname.text));
    }

    [Fact]
    public void ShopListsTheBaseBuildingsAndUnlocksThemByLevel()
    {
        Run("click MenuButton\nframes 1");
        var items = UnityEngine.Object.FindObjectsOfType<BuildingsItem>();
        Assert.Equal(new[] { "House", "Farm", "Market", "Tower" }, items.Select(i => i.bname.text));
        // Market, the third item, needs level 2, so at level 1 it shows the lock instead of the
        // select button.
        Assert.Equal(("description", "2"), (items[2].description.text, items[2].LockLevel.text));
        Assert.True(items[0].SelectButton.activeSelf && !items[0].LockIcon.activeSelf);
        Assert.True(!items[2].SelectButton.activeSelf && items[2].LockIcon.activeSelf);
        // The window is closed and opened again after the level-up; the check reads the items
        // found before, so reopening must refresh those same objects.
        Run("call ShopWindow GameObject SetActive False\ncall LevelingSystem LevelingSystem AddExp 100\nclick MenuButton");
        Assert.True(items[2].SelectButton.activeSelf && !items[2].LockIcon.activeSelf);
    }

    [Fact]
    public void ConfirmingTheDialogBuysTheBuildingAndStartsPlacingIt()
    {
        // #2 picks the second shop item, Farm.
        Run("click MenuButton\nframes 1\ncall Item(Clone)#2 BuildingsItem ShowDetailsInfo");
        var dialog = Get<BuildConfirmDialog>("BuildConfirmDialog(Clone)");
        Assert.Equal("Farm", dialog.bname.text);
        Run("call BuildConfirmDialog(Clone) BuildConfirmDialog Confirm");
        var farm = Find("Farm(Clone)").GetComponent<BuildingPlacementHandler>();
        Assert.True(farm.IsPlacing && farm.isBuying);
        Assert.Same(farm.gameObject, Placement.objectBeingPlaced);
        Assert.Null(Find("BuildConfirmDialog(Clone)"));
    }

    [Fact]
    public void PlacingIsRefusedOnAnotherBuildingAndConfirmedOnAFreeSpot()
    {
        Run(CloseLogin, Buy);
        var house = Find("House(Clone)");
        var handler = house.GetComponent<BuildingPlacementHandler>();
        // A new purchase starts at the origin, on the editor-placed house, so it is red and
        // Confirm is refused.
        Assert.Equal(Color.red, ColourOf(house));
        Run("call PlacementUI PlacementUI Confirm");
        Assert.True(handler.IsPlacing);
        // The 150-pixel upward drag moves it 20 along z, clear of the house.
        Run(Drag);
        Assert.Equal(new Vector3(0, 0, 20), house.transform.position);
        Assert.Equal(Color.green, ColourOf(house));
        Run("call PlacementUI PlacementUI Confirm");
        Assert.False(handler.IsPlacing);
        Assert.Equal((RuntimeBuilding.State.constructing, Color.yellow), (house.GetComponent<RuntimeBuilding>().state, ColourOf(house)));
        // The collider is 8 by 4 by 8 once placed; the same size comes back after a cancelled
        // move.
        Assert.Equal(new Vector3(8, 4, 8), house.GetComponent<BoxCollider>().size);
        Assert.Contains(house.transform.Cast<Transform>(), t => t.name == "NightLight(Clone)");
        Assert.Null(Find("PlacementPanel"));
        // The next purchase starts on the first and is dragged off it onto the editor-placed house.
        Run(Buy, Drag.Replace("150", "375"), "call PlacementUI PlacementUI Confirm");
        var second = Placement.objectBeingPlaced;
        Assert.Equal((Vector3.zero, Color.red), (second.transform.position, ColourOf(second)));
    }

    [Fact]
    public void ALongPressMovesABuildingAndConfirmRestoresIt()
    {
        var house = Find("House");
        house.transform.position = new Vector3(10, 0, 0);
        // The press moves to x 520 to land on the house shifted 10 along x.
        Run(CloseLogin, LongPress.Replace("mouse 400", "mouse 520"));
        var handler = house.GetComponent<BuildingPlacementHandler>();
        Assert.True(handler.IsPlacing);
        // Picking a building moves the cursor onto it.
        Assert.Equal(new Vector3(10, 0, 0), Find("Cursor").transform.position);
        Assert.Equal(Color.green, ColourOf(house));
        Run(Drag);
        Assert.Equal(new Vector3(10, 0, 20), house.transform.position);
        Run("call PlacementUI PlacementUI Confirm");
        Assert.False(handler.IsPlacing);
        // A confirmed move goes straight back to white, not through the yellow construction state.
        Assert.Equal(Color.white, ColourOf(house));
    }

    [Fact]
    public void CancelPutsAMoveBackAndDropsAPurchase()
    {
        Run(CloseLogin, LongPress, Drag, "call PlacementUI PlacementUI Cancel");
        var house = Find("House");
        Assert.Equal((Vector3.zero, Color.white), (house.transform.position, ColourOf(house)));
        Assert.Equal(new Vector3(8, 4, 8), house.GetComponent<BoxCollider>().size);
        Run(Buy, "call PlacementUI PlacementUI Cancel");
        Assert.Null(Find("House(Clone)"));
        Assert.Null(Placement.objectBeingPlaced);
        // Cancelling through the handler rather than PlacementUI keeps the bought house and leaves
        // it producing.
        Run(Buy, "call House(Clone) BuildingPlacementHandler CancelModification");
        Assert.Equal(RuntimeBuilding.State.Produce, Get<RuntimeBuilding>("House(Clone)").state);
    }

    [Fact]
    public void DeleteRemovesTheBuildingOnceConfirmed()
    {
        Run(CloseLogin, LongPress, "call PlacementUI PlacementUI Delete");
        Assert.NotNull(Find("House"));
        Run("call DeleteConfirmation(Clone) DeleteConfirmation ConfirmDeletion");
        Assert.Null(Find("House"));
        Assert.Null(Find("DeleteConfirmation(Clone)"));
    }

    [Fact]
    public void AnUpgradeTakesTheOldBuildingsSpot()
    {
        var old = Find("House");
        old.transform.position = new Vector3(30, 0, 10);
        old.transform.rotation = Quaternion.Euler(0, 90, 0);
        Run("click MenuButton\nframes 1");
        var dialog = UnityEngine.Object.FindObjectOfType<BuildingsItem>().OpenPopup().GetComponent<BuildConfirmDialog>();
        // Passing the old building with the data makes this an upgrade in its place.
        dialog.SetData(BuildingsDefinitions.Instance.GetBuildingByName("Villa"), old);
        dialog.Confirm();
        var villa = Find("Villa(Clone)");
        Assert.Equal(new Vector3(30, 0, 10), villa.transform.position);
        Assert.Equal(90, villa.transform.eulerAngles.y, 0.01);
        Assert.Equal(RuntimeBuilding.State.constructing, villa.GetComponent<RuntimeBuilding>().state);
        Assert.Null(Find("House"));
    }

    [Fact]
    public void TheCameraPansZoomsRotatesAndEasesToTheCursor()
    {
        Transform root = Find("Cursor").transform, rig = Find("CameraRig").transform, cam = Find("Main Camera").transform;
        Run(CloseLogin, Drag);
        Assert.True(root.position.z > 15);
        Run("axis Mouse ScrollWheel 0.5\nframes 1");
        // Zoom runs from -37 at 30 degrees to -77 at 60; -47 is a quarter of the way, and so is
        // 37.5.
        Assert.Equal(-47, cam.localPosition.z, 0.01);
        Assert.Equal(37.5, cam.parent.localEulerAngles.x, 0.01);
        Run("down 1\naxis Mouse X 10\nframes 1\nup 1");
        // Mouse X of 10 with button 1 held turns the rig 30 degrees, 3 per unit.
        Assert.Equal(30, rig.eulerAngles.y, 0.01);
        Run("touch 300 300 500 300\nframes 1\ntouch 310 300 490 300\nframes 1");
        // The fingers close from 200 to 180 pixels apart, which zooms out by 10 to -57.
        Assert.Equal(-57, cam.localPosition.z, 0.01);
        Run("touch 310 310 490 290\nframes 1\ntouch\nframes 1");
        Assert.Equal(18.93, rig.eulerAngles.y, 0.1);
        rig.localPosition = new Vector3(10, 0, 0);
        Run("frames 1");
        // One frame eases the rig from 10 to 6.8, a 32% step toward the cursor.
        Assert.Equal(6.8, rig.localPosition.x, 0.01);
    }

    [Fact]
    public void KeyOneSavesTheRootBuildings()
    {
        Run("key 1\nframes 1");
        using (var reader = new BinaryReader(File.OpenRead(DataFile("mapData"))))
            Assert.Equal((1, "House", 0f, 0f, 0), (reader.ReadInt32(), reader.ReadString(), reader.ReadSingle(), reader.ReadSingle(), reader.ReadInt32()));
        Assert.NotNull(Find("MapSaved"));
    }

    [Fact]
    public void TheNextStartRecreatesTheSavedBuildings()
    {
        Find("House").transform.position = new Vector3(20, 0, 10);
        Run("key 1\nframes 1");
        ExampleScene.Build();
        var loaded = Find("House(Clone)");
        // The two floats are x and z: the copy comes back at (20, 0, 10) and already producing.
        Assert.Equal((new Vector3(20, 0, 10), RuntimeBuilding.State.Produce), (loaded.transform.position, loaded.GetComponent<RuntimeBuilding>().state));
    }

    [Fact]
    public void ARemovedMapLoadsNothingOnTheNextStart()
    {
        Run("key 1\nframes 1\ncall MapLoader MapLoader RemoveMap");
        // RemoveMap deletes the file itself, so the next build finds nothing to load.
        Assert.False(File.Exists(DataFile("mapData")));
        ExampleScene.Build();
        Assert.Null(Find("House(Clone)"));
    }

    [Fact]
    public void FirstPersonMakesBuildingsSolidAndCancelReversesIt()
    {
        var farm = UnityEngine.Object.Instantiate(BuildingsDefinitions.Instance.GetBuildingByName("Farm").prefab);
        var house = Find("House");
        var mode = UnityEngine.Object.FindObjectOfType<FirstPersonMode>();
        mode.StartFirstPersonModeAt(new Vector3(5, 1, 5), Quaternion.identity);
        Assert.Equal(new Vector3(5, 1, 5), Find("Actor").transform.position);
        Assert.Null(Find("CameraRig"));
        Assert.False(house.GetComponent<BoxCollider>().isTrigger);
        // A farm made straight from the prefab stays a trigger; only the placed house turns solid.
        Assert.True(farm.GetComponent<BoxCollider>().isTrigger);
        Assert.All(house.GetComponentsInChildren<UIBehaviour>(), ui => Assert.False(ui.enabled));
        // The collider is switched off here so that CancelFirstPerson has to turn it back on.
        house.GetComponent<BoxCollider>().enabled = false;
        mode.CancelFirstPerson();
        Assert.Null(Find("Actor"));
        Assert.NotNull(Find("CameraRig"));
        Assert.True(house.GetComponent<BoxCollider>() is { isTrigger: true, enabled: true });
        Assert.All(house.GetComponentsInChildren<UIBehaviour>(), ui => Assert.True(ui.enabled));
    }

    [Fact]
    public void AClickOnTheAnimatedButtonInvokesItsOnClick()
    {
        Run("click MenuButton");
        Assert.NotNull(Find("ShopWindow"));
    }

    [Fact]
    public void RunNowSwapsGroupsTwoAndThreeOnce()
    {
        // Two frames show the swap happens once: runNow is cleared after the first.
        Run("set Definitions EditorScriptRunner runNow True\nframes 2");
        Assert.Equal(new[] { "Homes", "Farms", "Towers", "Shops" }, BuildingsDefinitions.Instance.buildingGroups.Select(g => g.buildingsGroupName));
        Assert.False(Get<EditorScriptRunner>("Definitions").runNow);
    }

    [Fact]
    public void TheCatalogueFindsBuildingsByNameByPrefabAndInAList()
    {
        var defs = BuildingsDefinitions.Instance;
        Assert.Equal("Villa", defs.GetBuildingByName("Villa").name);
        // The prefab is renamed so the lookup by prefab name cannot match the building name by
        // chance.
        defs.GetBuildingByName("Farm").prefab.name = "FarmPrefab";
        Assert.Equal("Farm", defs.GetBuildingByPrefabName("FarmPrefab").name);
        Assert.Equal(new[] { "Villa", "House", "Farm", "Market", "Tower" }, defs.GetAllBuildings().Select(b => b.name));
        var list = new Building[] { defs.GetBuildingByName("Farm") };
        Assert.Same(list[0], defs.GetBuildingFromList(list, "Farm"));
        // Absence from the list or from the catalogue gives null rather than throwing.
        Assert.Null(defs.GetBuildingFromList(list, "House"));
        Assert.Null(defs.GetBuildingByName("Nope"));
    }

    [Fact]
    public void TheEditorPlacedBuildingStartsProducingWithItsLight()
    {
        var house = Find("House");
        Assert.Equal((RuntimeBuilding.State.Produce, Color.white), (house.GetComponent<RuntimeBuilding>().state, ColourOf(house)));
        Assert.NotNull(Find("NightLight(Clone)"));
    }
}
