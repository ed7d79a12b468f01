/*
 * Drives the AR placement flow through the Driver helpers. Each test loads the AR scene or an
 * already placed board and feeds text commands to Do in order: plane reports, taps, pinches,
 * presses and waits. It then checks the live objects, the ARController values, the shown UI and
 * the analytics lines.
 */
using System.Linq;
using UnityARInterface;
using UnityEngine;
using Xunit;
using static Driver;

public class PlacementTests
{
    static GameObject[] Planes() { return Engine.objects.Where(g => g.name == "ARPlane" && g.activeInHierarchy).ToArray(); }
    static ARController Controller() { return Get<ARController>(); }

    [Fact]
    public void ReportedPlanesGetObjectsAndNoBoardIn30SecondsWarns()
    {
        Load("AR");
        Do("plane add p1 0 -1 2 2 3", "plane add p2 1 -1 4 1 1");
        Assert.Equal(2, Planes().Length);
        // The last two numbers of a plane command become the x and z scale, with y held at 1: 2
        // and 3 give (2, 1, 3). The fourth number sets the height, -2 in the update below.
        Assert.Equal(new Vector3(2, 1, 3), Planes()[0].transform.localScale);
        Do("plane update p1 0 -2 2 4 5");
        Assert.Equal(-2, Planes()[0].transform.localPosition.y);
        Assert.Equal(new Vector3(4, 1, 5), Planes()[0].transform.localScale);
        Do("plane remove p2", "wait 29");
        Assert.Single(Planes());
        Do("plane update p1 0 -3 2 2 3");
        Assert.Equal(-3, Planes()[0].transform.localPosition.y);
        // At 29 seconds with no board the warning is still hidden; two more seconds pass the
        // 30-second mark, show it and log Scan Error exactly once.
        Assert.False(Shown("noPlaneWarningPopupUI"));
        Do("wait 2");
        Assert.True(Shown("noPlaneWarningPopupUI"));
        Assert.Equal(1, Analytics().Count(l => l == "android: OnGameAnalyticsEvent(\"event\", \"game\", \"gameAction\", \"Scan Error\")"));
    }

    [Fact]
    public void TappingAPlaneSpawnsTheBoardFittedAndTurnedToTheCamera()
    {
        Load("AR");
        Do("wait 1", "plane add p1 0 -1 1.7 2 2", "plane add p2 3 -1 1.7 0.5 0.5", "tap 540 1800");
        // On the 1080 by 1920 screen, 540, 1800 lies near the bottom edge and hits no plane, while
        // 540, 960 is the centre and hits one.
        Assert.Null(CubeController.Instance.GetParentObject());
        Do("tap 540 960");
        var board = CubeController.Instance.GetParentObject();
        Assert.False(board.activeSelf);
        // The board first exists hidden at scale 30; a quarter second later it is shown at 15 with
        // the cap created.
        Assert.Equal(30, Controller().scale, 3);
        Do("wait 0.25");
        Assert.NotNull(Cap());
        Assert.True(board.activeSelf);
        Assert.Equal(15, Controller().scale, 3);
        var camera = Camera.main.transform.position - board.transform.position;
        // A zero dot product between the board's right axis and the flat direction to the camera
        // means the board is turned square to the camera.
        Assert.Equal(0, Vector3.Dot(board.transform.rotation * Vector3.right, new Vector3(camera.x, 0, camera.z)), 3);
        Assert.Contains("android: OnGameAnalyticsEvent(\"event\", \"game\", \"gameAction\", \"Scan Success\")", Analytics());
    }

    [Fact]
    public void AimModeTakesThePlaneUnderTheScreenCentreAndTheBoardFollowsIt()
    {
        Placed(aim: true);
        var board = CubeController.Instance.GetParentObject();
        Assert.NotNull(board);
        Do("plane update p1 0 -1 1.7 4 4", "wait 0.1");
        Vector3 aimed = ARPlaneChooser.Instance.GetPositionOnPlane();
        Assert.Equal(new Vector3(aimed.x, 14, aimed.z), board.transform.position);
        // Moving the ARController 3 units in x carries the board along within a tenth of a second.
        Get<ARController>().transform.position += new Vector3(3, 0, 0);
        Do("wait 0.1");
        Assert.Equal(aimed.x + 3, board.transform.position.x, 2);
    }

    [Fact]
    public void PinchDragAndSlidersAdjustTheBoard()
    {
        Placed();
        Do("pinch out");
        // Each pinch moves the scale by 0.1 of 30: one pinch out gives 0.4, two in give 0.6, and
        // six out from 0.6 bottom out at 0.1.
        Assert.Equal(30 * 0.4f, Controller().scale, 3);
        Do("pinch in", "pinch in");
        Assert.Equal(30 * 0.6f, Controller().scale, 3);
        for (int i = 0; i < 6; i++) Do("pinch out");
        Assert.Equal(30 * 0.1f, Controller().scale, 3);
        Do("drag 200");
        // A 200-pixel drag ends at 350°; the slider presses below end at 0.75 of 30, 330° and a
        // board height of 20.
        Assert.Equal(350, Controller().rotation.eulerAngles.y, 2);
        Do("press ScaleRotateUI.ScaleChange 0.25", "press ScaleRotateUI.RotateChange 30", "press ScaleRotateUI.HeightChange 20");
        Assert.Equal(30 * 0.75f, Controller().scale, 3);
        Assert.Equal(330, Controller().rotation.eulerAngles.y, 2);
        Assert.Equal(20, CubeController.Instance.GetParentObject().transform.position.y);
    }

    [Fact]
    public void PlayClearsThePlacementAndStartsTheCountdown()
    {
        Placed();
        Do("press ScaleRotateUI.PressPlay");
        Assert.Empty(Planes());
        Assert.Empty(GameObject.FindGameObjectsWithTag("ARHelper"));
        Assert.False(ARPlaneChooser.Instance.enabled);
        Assert.False(Shown("scaleRotateUI"));
        Assert.Equal("3", Text("countDownText"));
        Assert.DoesNotContain(CubeController.Instance.GetParentObject().GetComponentsInChildren<Cube>(), c => c.type == IceCubeType.NONE);
    }
}
