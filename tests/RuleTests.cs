using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The rules and error paths that the jobs rest on, by part.</summary>
public class RuleTests : SceneTest
{
    // placement

    [Fact]
    public void AConstructingBuildingRefusesToMove()
    {
        // Confirm leaves the bought house constructing, and ModifyPlacement then does nothing.
        Run(CloseLogin, Buy, Drag, "call PlacementUI PlacementUI Confirm\ncall House(Clone) BuildingPlacementHandler ModifyPlacement");
        Assert.False(Get<BuildingPlacementHandler>("House(Clone)").IsPlacing);
    }

    [Fact]
    public void NothingIsPickedWhileTheCanvasBlocksOrTheShopIsOpen()
    {
        var house = Get<BuildingPlacementHandler>("House");
        // The login popup is still open, so the canvas blocks the press.
        Run(LongPress);
        Assert.False(house.IsPlacing);
        var blocker = UnityEngine.Object.FindObjectOfType<CanvasBlocker>();
        // With the shop window ignored by the blocker, the open shop alone must stop the pick.
        blocker.IgnoredObjects = blocker.IgnoredObjects.Append(PlayerLoop.Objects.First(g => g.name == "ShopWindow").transform).ToArray();
        Run(CloseLogin, "click MenuButton\n" + LongPress);
        Assert.False(UIState.isBlocked);
        Assert.False(house.IsPlacing);
    }

    [Fact]
    public void ALongPressNeedsThePointerHeldStillAndASmallDragDoesNotPan()
    {
        var house = Get<BuildingPlacementHandler>("House");
        // A 2-pixel wobble over 30 frames still counts as a long press and does not pan.
        Run(CloseLogin, "mouse 400 300\ndown 0\nframes 1\nmouse 400 302\nframes 29");
        Assert.Equal(Vector3.zero, Find("Cursor").transform.position);
        Assert.True(house.IsPlacing);
        // A 150-pixel move while held cancels the long press.
        Run("up 0\nframes 1\ncall PlacementUI PlacementUI Confirm\nmouse 400 300\ndown 0\nframes 1\nmouse 400 150\nframes 30");
        Assert.False(house.IsPlacing);
    }

    // levels

    [Fact]
    public void OneBelowTheNeedStaysAndSeveralLevelsPassInOneCall()
    {
        Run("call LevelingSystem LevelingSystem AddExp 99");
        Assert.Equal((1, 99), (Player.Instance.Level, Player.Instance.Exp));
        Assert.Null(Find("LevelUpWindow(Clone)"));
        // 99 + 301 = 400: 100 passes level 1, 200 passes level 2, and 100 is left at level 3, with
        // one window per level.
        Run("call LevelingSystem LevelingSystem AddExp 301");
        Assert.Equal((3, 100), (Player.Instance.Level, Player.Instance.Exp));
        Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<LevelUpWindow>().Length);
    }

    // login

    [Fact]
    public void LoginFailsWithoutAFileAndWithAWrongPassword()
    {
        Login("Bob", "secret");
        Assert.NotNull(Find("FailedText"));
        // SignUp saves the fields Bob and secret, so the next failure comes from the password's
        // case alone.
        Run("call LoginPopup LoginManager SignUp");
        ExampleScene.Build();
        Login("Bob", "Secret");
        Assert.NotNull(Find("FailedText"));
        Assert.NotNull(Find("LoginPopup"));
    }

    [Fact]
    public void ATwoLineFileHoldsThePasswordAsPlainText()
    {
        File.WriteAllLines(DataFile("loginData"), new[] { "Bob", "secret" });
        Login("Bob", "other");
        Assert.NotNull(Find("FailedText"));
        Login("Bob", "secret");
        Assert.Equal("Welcome\nBob", TextOf("LoginStartText"));
    }

    // map

    void WriteMap(int count, params string[] names)
    {
        using var writer = new BinaryWriter(File.Create(DataFile("mapData")));
        writer.Write(count);
        for (int i = 0; i < names.Length; i++)
        {
            writer.Write(names[i]);
            writer.Write(10f * (i + 1));
            writer.Write(0f);
            writer.Write(0);
        }
    }

    [Fact]
    public void ATruncatedMapCreatesNothingAndAnUnknownNameStopsTheLoadThere()
    {
        // A count of 2 with one entry written creates nothing, not even the first house.
        WriteMap(2, "House");
        ExampleScene.Build();
        Assert.Null(Find("House(Clone)"));
        WriteMap(3, "House", "Nope", "Farm");
        ExampleScene.Build();
        Assert.Equal(10, Find("House(Clone)").transform.position.x);
        Assert.Null(Find("Farm(Clone)"));
    }

    [Fact]
    public void ABuildingTurned90DegreesComesBackAt90()
    {
        Find("House").transform.rotation = Quaternion.Euler(0, 90, 0);
        Run("key 1\nframes 1");
        ExampleScene.Build();
        Assert.Equal(90, Find("House(Clone)").transform.eulerAngles.y, 0.01);
    }

    // camera

    [Fact]
    public void ZoomStopsAtBothEndsWithTheTiltAtTheCurvesEnds()
    {
        var cam = Find("Main Camera").transform;
        Run("axis Mouse ScrollWheel 10\nframes 1");
        Assert.Equal((-37f, 30f), (cam.localPosition.z, Mathf.Round(cam.parent.localEulerAngles.x)));
        Run("axis Mouse ScrollWheel -10\nframes 1");
        Assert.Equal((-77f, 60f), (cam.localPosition.z, Mathf.Round(cam.parent.localEulerAngles.x)));
    }

    [Fact]
    public void RotationWrapsIntoOneTurn()
    {
        var rig = Get<CameraManager>("CameraRig");
        var rotY = ExampleScene.Field(rig, "rotY");
        Run("down 1\naxis Mouse X -10\nframes 1");
        // -10 at 3 degrees a unit gives -30, which wraps to 330; 20 more gives 390, which wraps to
        // 30.
        Assert.Equal(330f, (float)rotY.GetValue(rig), 3);
        Run("axis Mouse X 20\nframes 1");
        Assert.Equal(30f, (float)rotY.GetValue(rig), 3);
    }
}
