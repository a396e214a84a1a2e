/*
 * Runs the camera scripts by booting the game, laying a ground collider and feeding scripted one-
 * and two-finger touches, then stepping frames and checking the camera pose, field of view and
 * player position. Boot comes first in every test, since ScreenOf reads Camera.main and taps need
 * the ground it lays. Harness hands a settings Hashtable to a CameraTest component, which builds
 * the controller that the touch helpers steer. Some tests read that private controller by
 * reflection to reach its switches. Vector asserts compare through Approx, which checks distance.
 */
using System;
using System.Collections;
using UnityEngine;
using Xunit;

/// <summary>The camera controllers, driven by scripted touches through the gesture stand-in.</summary>
public class CameraTests
{
    static Camera Boot()
    {
        // The ground is laid after the first frame, centred at y -0.5 with height 1, so its top
        // face is at y 0 (-0.5 plus half of 1); tapped ground points and ScreenOf targets on y 0
        // hit this face.
        Game.Boot();
        Player.RunFrame();
        var ground = new GameObject("Ground");
        ground.transform.position = new Vector3(0, -0.5f, 0);
        ground.AddComponent<BoxCollider>().size = new Vector3(1000, 1, 1000);
        return Camera.main;
    }

    static GameObject PlayerPrefab()
    {
        // A bare object with only an Animator; the follow tests read its integer parameter
        // "state", which they expect to be 1 while walking and 0 once the player stands.
        var player = new GameObject("Player");
        player.AddComponent<Animator>();
        return player;
    }

    /// <summary>
    /// Projecting through the main camera gives the pixel where a world point is drawn, so a tap
    /// there lands on that point of the ground.
    /// </summary>
    static Vector2 ScreenOf(Vector3 world) { return Camera.main.WorldToScreenPoint(world); }

    static void Tap(Vector2 at)
    {
        // Press and release each get their own frame, so the controllers see them one at a time.
        Input.BeginTouch(0, at); Player.RunFrame();
        Input.EndTouch(0); Player.RunFrame();
    }

    // One finger from `from`, `steps` moves of `step` pixels, then up.
    static void Drag(Vector2 from, Vector2 step, int steps)
    {
        Input.BeginTouch(0, from); Player.RunFrame();
        // Positions are absolute offsets from the start, so the finger ends at from + step *
        // steps; for example (640,360) with (-10,0) over 5 steps ends at (590,360).
        for (int i = 1; i <= steps; i++) { Input.MoveTouch(0, from + step * i); Player.RunFrame(); }
        Input.EndTouch(0); Player.RunFrame();
    }

    // Two fingers about the screen centre, each moving `step` pixels outward (negative: inward) `steps` times.
    static void Pinch(float step, int steps)
    {
        var c = new Vector2(640, 360);
        // The fingers start 400 px apart on the horizontal through the centre, and after n steps
        // they are 400 + 2*step*n apart: Pinch(20, 30) spreads them to 1600 and Pinch(-15, 12)
        // closes them to 40.
        Input.BeginTouch(0, c - new Vector2(200, 0)); Input.BeginTouch(1, c + new Vector2(200, 0)); Player.RunFrame();
        for (int i = 1; i <= steps; i++)
        {
            Input.MoveTouch(0, c - new Vector2(200 + step * i, 0)); Input.MoveTouch(1, c + new Vector2(200 + step * i, 0));
            Player.RunFrame();
        }
        Input.EndTouch(0); Input.EndTouch(1); Player.RunFrame();
    }

    static Hashtable MainTable()
    {
        // Main-city settings, with height running from minY 10 to maxY 40. X and Z bounds and the
        // field of view are given at each end of that range, and animation ids are stored boxed as
        // floats.
        var t = new Hashtable
        {
            ["mainPos"] = new Vector3(0, 20, -20), ["battlePos"] = new Vector3(5, 30, -10),
            ["mainAnimId"] = 3f, ["mainAgainAnimId"] = 4f, ["battleAnimId"] = 5f,
        };
        var f = new (string, float)[]
        {
            ("minY", 10), ("maxY", 40), ("rotateY", 0), ("bounceZoomYForMinY", 2), ("bounceZoomYForMaxY", 3),
            ("dragMinSensitivity", 1), ("dragMaxSensitivity", 2),
            ("minXForMinY", -20), ("maxXForMinY", 20), ("minZForMinY", -40), ("maxZForMinY", 40),
            ("minXForMaxY", -5), ("maxXForMaxY", 5), ("minZForMaxY", -30), ("maxZForMaxY", 30),
            ("autoZoomFactor1", 1), ("autoZoomFactor2", 0.5f), ("autoMoveFactor1", 1), ("autoMoveFactor2", 0.8f),
            ("bounceZoomFactor", 0.3f), ("moveFactor", 1), ("zoomFactor", 0.1f),
            ("fieldOfViewForMinY", 30), ("fieldOfViewForMaxY", 50),
        };
        // Every numeric entry is boxed as float; the round-trip test shows that reading back a
        // value boxed as any other type throws.
        foreach (var (k, v) in f) t[k] = v;
        return t;
    }

    static Hashtable ExploreTable()
    {
        var t = new Hashtable();
        // Exploration settings: the camera sits 10 from its target at a 30 degree pitch with field
        // of view 45, inside X -50..50 and Z -60..50.
        var f = new (string, float)[]
        {
            ("defaultRotX", 30), ("defaultRotY", 0), ("defaultRotZ", 0), ("defaultX", 0), ("distance", 10),
            ("dragSensitivity", 1.5f), ("moveFactor", 0.4f), ("autoMoveFactor1", 1), ("autoMoveFactor2", 0.85f),
            ("smoothTime", 0.05f), ("minX", -50), ("maxX", 50), ("minZ", -60), ("maxZ", 50), ("fieldOfView", 45),
        };
        foreach (var (k, v) in f) t[k] = v;
        return t;
    }

    static CameraTest Harness(Hashtable data, string type, bool follow)
    {
        // The prefab is set before Init, so Init can spawn it; the follow tests then find it as
        // "Player(Clone)".
        var ct = new GameObject("CameraTest").AddComponent<CameraTest>();
        ct.playerPrefab = PlayerPrefab();
        ct.Init(data, type, follow);
        return ct;
    }

    [Fact]
    public void MainCityCameraDragsAndPinchZoomsWithinTheBoundsForItsHeight()
    {
        Camera cam = Boot();
        Harness(MainTable(), "main", false);
        // Init puts the camera at mainPos at once, with no frame run in between.
        Assert.Equal(new Vector3(0, 20, -20), cam.transform.position);
        Assert.Equal(35f, cam.transform.eulerAngles.x, 3);

        // The city follows the finger: a drag to the left moves the camera right, and it glides on after release.
        Drag(new Vector2(640, 360), new Vector2(-10, 0), 5);
        // x is read right after release; the 30 frames that follow show the glide, with y kept at
        // 20 because a drag changes no height.
        float x = cam.transform.position.x;
        Assert.True(x > 0f);
        Player.RunFrames(30);
        Assert.True(cam.transform.position.x > x);
        Assert.Equal(20f, cam.transform.position.y, 3);

        // Parting fingers bring the camera down to minY less the bounce, then it springs back to minY.
        Pinch(20, 30);
        // 120 frames let the bounce settle at minY 10, where the field of view is
        // fieldOfViewForMinY 30.
        Player.RunFrames(120);
        Assert.Equal(10f, cam.transform.position.y, 2);
        Assert.Equal(30f, cam.fieldOfView, 2);
        // A 4000 px drag left (20 moves of 200) would carry the camera far right, but it stops at
        // maxXForMinY 20.
        Drag(new Vector2(640, 360), new Vector2(-200, 0), 20);
        Player.RunFrames(60);
        Assert.Equal(20f, cam.transform.position.x, 3);

        // Closing fingers take it up to maxY, where the X bound narrows to 5.
        Pinch(-15, 12);
        // At maxY the field of view is fieldOfViewForMaxY 50, and x, left at 20, is pulled in to
        // maxXForMaxY 5.
        Player.RunFrames(120);
        Assert.Equal(40f, cam.transform.position.y, 2);
        Assert.Equal(50f, cam.fieldOfView, 2);
        Assert.Equal(5f, cam.transform.position.x, 3);
        // A drag of 1200 px right and 1200 px up drives the camera to the opposite corner:
        // minXForMaxY -5 and minZForMaxY -30.
        Drag(new Vector2(640, 360), new Vector2(100, 100), 12);
        Player.RunFrames(60);
        Assert.Equal(-5f, cam.transform.position.x, 3);
        Assert.Equal(-30f, cam.transform.position.z, 3);
    }

    [Fact]
    public void MainCityCameraOvershootsByTheBounceHeightWhilePinchingAndItsSwitchesStopIt()
    {
        Camera cam = Boot();
        var ct = Harness(MainTable(), "main", false);
        var moves = 0;
        // Reflection reads CameraTest's private controller field to reach its callback and
        // switches.
        var control = (MainCamControl)typeof(CameraTest).GetField("controller", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(ct);
        control.SetOnMoveCallback(args => moves++);

        var c = new Vector2(640, 360);
        Input.BeginTouch(0, c - new Vector2(100, 0)); Input.BeginTouch(1, c + new Vector2(100, 0)); Player.RunFrame();
        // The fingers go from 200 to 1000 px apart in one frame. The height drops at once to 8,
        // minY 10 less bounceZoomYForMinY 2, and holds there while they stay down.
        Input.MoveTouch(0, c - new Vector2(500, 0)); Input.MoveTouch(1, c + new Vector2(500, 0)); Player.RunFrame();
        Assert.Equal(8f, cam.transform.position.y, 3);
        Player.RunFrames(5);
        Assert.Equal(8f, cam.transform.position.y, 3);
        // Once both fingers lift, the height springs back to 10, and the move callback fires on
        // several of those frames.
        Input.EndTouch(0); Input.EndTouch(1);
        Player.RunFrames(120);
        Assert.Equal(10f, cam.transform.position.y, 2);
        Assert.True(moves > 2);

        // With zooming switched off, a pinch leaves the height at 10.
        control.SetIsCameraZoomable(false);
        Pinch(-15, 12);
        Assert.Equal(10f, cam.transform.position.y, 2);
        control.SetIsCameraZoomable(true);
        // With movement switched off, neither the pinch nor the drag moves the camera: y stays at
        // 10 and x at 0.
        control.EnableCamMovement(false);
        Pinch(-15, 12);
        Drag(c, new Vector2(-10, 0), 5);
        Assert.Equal(10f, cam.transform.position.y, 2);
        Assert.Equal(0f, cam.transform.position.x, 3);

        control.EnableCamMovement(true);
        // With auto-move off the drag still moves the camera, but there is no glide after release,
        // so x holds for 10 frames.
        control.SetCameraAutoMove(false);
        Drag(c, new Vector2(-10, 0), 5);
        float x = cam.transform.position.x;
        Assert.True(x > 0f);
        Assert.False(control.GetIsCameraAutoMove());
        Player.RunFrames(10);
        Assert.Equal(x, cam.transform.position.x);
    }

    [Fact]
    public void CameraTestRoundTripsItsFactorsThroughTheHashtable()
    {
        Boot();
        var table = MainTable();
        var ct = Harness(table, "main", false);
        // Changes made on mainFactors reach the table only through UpdateHashtableByMainData.
        // Reading the same table back must keep them and leave the untouched entries as they were
        // loaded.
        ct.mainFactors.minY = 12f;
        // Animation ids are ints on mainFactors but floats in the table; mainAgainAnimId 4f reads
        // back as 4.
        ct.mainFactors.mainAnimId = 7;
        ct.UpdateHashtableByMainData();
        ct.SetMainDataByHashtable(table);
        Assert.Equal(12f, ct.mainFactors.minY);
        Assert.Equal(7, ct.mainFactors.mainAnimId);
        Assert.Equal(4, ct.mainFactors.mainAgainAnimId);
        Assert.Equal(5, ct.mainFactors.battleAnimId);
        Assert.Equal(new Vector3(5, 30, -10), ct.mainFactors.battlePos);

        var explore = ExploreTable();
        var et = Harness(explore, "explore", false);
        et.exploreFactors.distance = 12f;
        et.UpdateHashtableByExploreData();
        et.SetExploreDataByHashtable(explore);
        Assert.Equal(12f, et.exploreFactors.distance);
        Assert.Equal(45f, et.exploreFactors.fieldOfView);

        // A value boxed as another type than float fails the unboxing cast, as the harness warns.
        explore["distance"] = 12.0;
        Assert.Throws<InvalidCastException>(() => et.SetExploreDataByHashtable(explore));
    }

    [Fact]
    public void ExplorationCameraFollowsThePlayerToATappedPoint()
    {
        Camera cam = Boot();
        Harness(ExploreTable(), "explore", true);
        // The spawned player stands at the origin, so the camera sits 10 sin 30 = 5 up and 10 cos
        // 30 = 8.660 back.
        var player = GameObject.Find("Player(Clone)");
        // distance 10 at 30 degrees: 5 up and 8.66 back from the player at the origin.
        Assert.Equal(5f, cam.transform.position.y, 3);
        Assert.Equal(-8.660f, cam.transform.position.z, 3);
        Assert.Equal(45f, cam.fieldOfView);

        var target = new Vector3(6, 0, 4);
        // One more frame after the tap lets the walk start (state 1). The player must then stand
        // again (state 0) within 300 frames, on the tapped point.
        Tap(ScreenOf(target));
        Player.RunFrame();
        Assert.Equal(1, player.GetComponent<Animator>().GetInteger("state"));
        Assert.True(Player.RunUntil(() => player.GetComponent<Animator>().GetInteger("state") == 0, 300));
        Assert.True(Vector3.Distance(player.transform.position, target) < 0.01f);
        // After 60 more frames the camera keeps its offset (0, 5, -8.660254) from the player at
        // the target.
        Player.RunFrames(60);
        Assert.True(Vector3.Distance(cam.transform.position, target + new Vector3(0, 5, -8.660254f)) < 0.01f);

        // With a stopping distance the player stands idle once within it.
        player.GetComponent<UnityEngine.AI.NavMeshAgent>().stoppingDistance = 1f;
        // The new point is 3 away, and with a stopping distance of 1 only the walk and the return
        // to state 0 are checked, not where the player ends.
        Tap(ScreenOf(target + new Vector3(3, 0, 0)));
        Player.RunFrame();
        Assert.Equal(1, player.GetComponent<Animator>().GetInteger("state"));
        Assert.True(Player.RunUntil(() => player.GetComponent<Animator>().GetInteger("state") == 0, 300));
    }

    [Fact]
    public void ExplorationCameraWithoutAPlayerStandsAroundTheOriginAndDrags()
    {
        Camera cam = Boot();
        var ct = new GameObject("CameraTest").AddComponent<CameraTest>();
        // Init with follow on but no prefab still runs and centres the camera on the origin.
        ct.Init(ExploreTable(), "explore", true);
        Assert.True(ct.isRunning);
        Assert.Equal(5f, cam.transform.position.y, 3);
        Assert.Equal(-8.660f, cam.transform.position.z, 3);
        Drag(new Vector2(640, 360), new Vector2(-30, 0), 10);
        Assert.True(cam.transform.position.x > 0f);
    }

    [Fact]
    public void ExplorationCameraDragStopsTheFollowAndKeepsInBoundsAndMovesToTargets()
    {
        Camera cam = Boot();
        var ct = Harness(ExploreTable(), "explore", true);
        var player = GameObject.Find("Player(Clone)");
        // Reflection reads the private controller to call its movement and blend methods directly.
        var control = (ExploreCamControl)typeof(CameraTest).GetField("controller", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(ct);

        // A drag to the left moves the camera right; the camera glides on, then stays where it was left.
        Drag(new Vector2(640, 360), new Vector2(-30, 0), 10);
        float x = cam.transform.position.x;
        Assert.True(x > 0f);
        Player.RunFrames(60);
        Assert.True(cam.transform.position.x > x);
        x = cam.transform.position.x;
        Player.RunFrames(10);
        // Ten more frames with no change show the glide has ended.
        Assert.Equal(x, cam.transform.position.x);

        // A flick during a glide, with no step after its start, stops the glide and resumes no old one.
        Drag(new Vector2(640, 360), new Vector2(-30, 0), 10);
        Player.RunFrames(5);
        // The new press is followed by a single 10 px move, and x is read before release; it must
        // not change over the next 30 frames.
        Input.BeginTouch(0, new Vector2(640, 360)); Player.RunFrame();
        Input.MoveTouch(0, new Vector2(650, 360)); Player.RunFrame();
        x = cam.transform.position.x;
        Input.EndTouch(0); Player.RunFrames(30);
        Assert.Equal(x, cam.transform.position.x);

        // Far drags stop at the bounds.
        Drag(new Vector2(640, 360), new Vector2(0, 600), 10);
        Player.RunFrames(60);
        Assert.Equal(-60f, cam.transform.position.z, 3);

        // Moving to a point glides to its view and stops there; jumping puts the camera there at once.
        control.SetTargetPosAndStartMove(new Vector3(10, 0, 10));
        Player.RunFrames(120);
        Assert.True(Vector3.Distance(cam.transform.position, new Vector3(10, 5, 1.339746f)) < 0.01f);
        player.transform.position = new Vector3(-3, 0, 2);
        // CameraJumpToObject sets the pose with no frame run: the player at (-3,0,2) gives (-3, 5,
        // -6.660254).
        control.CameraJumpToObject(player.transform);
        Assert.True(Vector3.Distance(cam.transform.position, new Vector3(-3, 5, -6.660254f)) < 0.001f);

        // The follow resumes on request.
        control.SetCameraFollow(true);
        player.transform.position = new Vector3(2, 0, 2);
        Player.RunFrames(60);
        Assert.True(Vector3.Distance(cam.transform.position, new Vector3(2, 5, -6.660254f)) < 0.01f);

        // The blend to a set pose ends at the pose, and the follow waits for it.
        control.SetCameraTransTarget(new Vector3(0, 30, -30), new Vector3(45, 0, 0), 60f, 1f);
        // The start position is given before the flag is raised, and the blend runs from there to
        // the set pose.
        control.SetTransCamPosStart(cam.transform.position);
        control.SetIsTransCamToTarget(true);
        Player.RunFrames(30);
        Assert.True(control.GetIsTransCamToTarget());
        Assert.InRange(cam.fieldOfView, 50f, 55f);
        Assert.True(Player.RunUntil(() => !control.GetIsTransCamToTarget(), 40));
        Assert.Equal(new Vector3(0, 30, -30), cam.transform.position, new Approx(0.001f));
        Assert.Equal(45f, cam.transform.eulerAngles.x, 3);
    }

    [Fact]
    public void TapToMoveWalksThePlayerToTheTappedGroundWithTheCameraFollowing()
    {
        Camera cam = Boot();
        var player = new GameObject("Hero");
        player.AddComponent<Animator>();
        // CamController on a fresh object positions the camera after one frame. The offset it
        // keeps, (0, 20.075, -28.670), is checked again after the walk.
        player.AddComponent<CamController>();
        Player.RunFrame();
        Vector3 offset = cam.transform.position - player.transform.position;
        Assert.Equal(new Vector3(0, 20.075f, -28.670f), offset, new Approx(0.001f));

        var target = new Vector3(-5, 0, 7);
        Tap(ScreenOf(target));
        Player.RunFrame();
        Assert.Equal(1, player.GetComponent<Animator>().GetInteger("state"));
        Assert.True(Player.RunUntil(() => player.GetComponent<Animator>().GetInteger("state") == 0, 300));
        Assert.True(Vector3.Distance(player.transform.position, target) < 0.01f);
        Player.RunFrames(30);
        // Thirty frames after arrival the camera holds the same offset from the new spot.
        Assert.True(Vector3.Distance(cam.transform.position, target + offset) < 0.01f);

        // A tap that hits no collider leaves the player where it is.
        GameObject.Find("Ground").GetComponent<BoxCollider>().enabled = false;
        Tap(new Vector2(640, 719));
        Player.RunFrames(10);
        Assert.True(Vector3.Distance(player.transform.position, target) < 0.01f);

        // With a stopping distance the player stands idle once within it.
        GameObject.Find("Ground").GetComponent<BoxCollider>().enabled = true;
        player.GetComponent<UnityEngine.AI.NavMeshAgent>().stoppingDistance = 1f;
        // The point is 4 away, and only the walk and the return to idle are checked.
        Tap(ScreenOf(target + new Vector3(4, 0, 0)));
        Player.RunFrame();
        Assert.Equal(1, player.GetComponent<Animator>().GetInteger("state"));
        Assert.True(Player.RunUntil(() => player.GetComponent<Animator>().GetInteger("state") == 0, 300));
    }

    [Fact]
    public void CameraMoveBlendsToTheTargetCameraAndCallsFinished()
    {
        Boot();
        var from = new GameObject("From").AddComponent<Camera>();
        var to = new GameObject("To").AddComponent<Camera>();
        from.transform.position = new Vector3(0, 10, 0); from.fieldOfView = 40;
        to.transform.position = new Vector3(10, 20, 0); to.fieldOfView = 60;
        to.transform.eulerAngles = new Vector3(30, 90, 0);
        // StartMove disables the from-camera and puts the to-camera on the from-camera's pose; the
        // to-camera then blends to the pose it had before.
        var move = new GameObject("Move").AddComponent<CameraMove>();
        int finished = 0;
        move.finished = () => finished++;
        move.fromCamera = from; move.toCamera = to; move.duation = 1f;
        move.StartMove();
        Assert.False(from.enabled);
        Assert.Equal(new Vector3(0, 10, 0), to.transform.position);
        // After 30 frames the 1 s move is halfway, at (5,15,0) with field of view 50, so the
        // asserts imply about 1/60 s per frame.
        Player.RunFrames(30);
        Assert.Equal(new Vector3(5, 15, 0), to.transform.position, new Approx(0.01f));
        Assert.Equal(50f, to.fieldOfView, 1);
        // Thirty-one more frames pass the end: finished fires once, and the to-camera is back on
        // its own pose and enabled.
        Player.RunFrames(31);
        Assert.Equal(1, finished);
        Assert.Equal(new Vector3(10, 20, 0), to.transform.position, new Approx(0.001f));
        Assert.True(to.enabled);

        // With neither a to-camera nor a target pose, the move ends at once and moves nothing.
        var lone = new GameObject("Lone").AddComponent<CameraMove>();
        lone.finished = () => finished++;
        lone.fromCamera = from;
        lone.StartMove();
        Player.RunFrames(5);
        Assert.Equal(2, finished);
        Assert.Equal(new Vector3(0, 10, 0), from.transform.position);
        Assert.Equal(40f, from.fieldOfView);

        // With reset on, the from-camera moved alone stays live, and a move with no target ends at once.
        lone.isReset = true;
        // SetTargetCamera gives the from-camera a pose of its own: height 12, the same rotation
        // and field of view 50.
        lone.SetTargetCamera(new Vector3(0, 12, 0), from.transform.rotation, 50f);
        lone.StartMove();
        Player.RunFrames(61);
        Assert.True(from.enabled);
        Assert.Equal(50f, from.fieldOfView);
        // finished reaches 4 with no frame run after this call, so this StartMove finishes inside
        // the call; the reset move above accounted for 3.
        lone.StartMove();
        Assert.Equal(4, finished);
    }

    [Fact]
    public void CameraMoveConPlaysItsStepsInTurnAndSkipsIncompleteOnes()
    {
        Boot();
        Camera Cam(string n, float x) { var c = new GameObject(n).AddComponent<Camera>(); c.transform.position = new Vector3(x, 0, 0); return c; }
        Camera a = Cam("A", 0), b = Cam("B", 10), c = Cam("C", 20);
        var con = new GameObject("Con").AddComponent<CameraMoveCon>();
        // The second step has no to-camera, so it is skipped. nextDution 0.25 s is the gap before
        // the next step starts.
        con.CameraConDataList.Add(new CameraConData { fromCamera = a, toCamera = b, duation = 0.5f });
        con.CameraConDataList.Add(new CameraConData { fromCamera = b });
        con.CameraConDataList.Add(new CameraConData { fromCamera = b, toCamera = c, duation = 0.5f });
        con.nextDution = 0.25f;
        con.PlayerAll();
        Assert.True(con.IsPlayAll());
        // The first step (0.5 s) ends within 40 frames, with b back on its own pose at x 10.
        Assert.True(Player.RunUntil(() => !con.IsPlay(), 40));
        Assert.Equal(new Vector3(10, 0, 0), b.transform.position, new Approx(0.001f));
        // Sixteen frames, a little over the 0.25 s gap, later the third step is playing.
        Player.RunFrames(16);
        Assert.True(con.IsPlay());
        Player.RunUntil(() => !con.IsPlayAll(), 200);
        Assert.False(con.IsPlayAll());
        Assert.Equal(new Vector3(20, 0, 0), c.transform.position);
        // When the sequence ends, all three cameras are enabled.
        Assert.True(a.enabled && b.enabled && c.enabled);
    }

    [Fact]
    public void ScaleByCameraKeepsTheScaleInStepWithTheDistance()
    {
        Camera cam = Boot();
        cam.transform.position = Vector3.zero;
        var label = new GameObject("Label");
        label.transform.position = new Vector3(0, 0, 36);
        label.AddComponent<ScaleByCamera>();
        Player.RunFrame();
        // At distance 36 the scale is 2, and at distance 9 it is 0.5; both fit a scale of distance
        // / 18.
        Assert.Equal(Vector3.one * 2f, label.transform.localScale, new Approx(0.0001f));
        cam.transform.position = new Vector3(0, 0, 27);
        Player.RunFrame();
        Assert.Equal(Vector3.one * 0.5f, label.transform.localScale, new Approx(0.0001f));
    }

    [Fact]
    public void CameraDepthTextureTurnsOnTheDepthTextureOfTheCameraThatRendersIt()
    {
        Camera cam = Boot();
        Camera ui = new GameObject("UICamera").AddComponent<Camera>();
        // The UI camera sees only layer 5, so the water on layer 0 is drawn by the main camera
        // alone, and only that camera gets a depth texture.
        ui.cullingMask = 1 << 5;
        var water = new GameObject("Water");
        water.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Q5/Water"));
        water.AddComponent<CameraDepthTexture>();
        Player.RunFrame();
        Assert.Equal(DepthTextureMode.Depth, cam.depthTextureMode);
        Assert.Equal(DepthTextureMode.None, ui.depthTextureMode);
        // After the frame, the water shader's maximumLOD is 200.
        Assert.Equal(200, Shader.Find("Q5/Water").maximumLOD);
    }

    /// <summary>
    /// Two vectors count as equal when they lie within _eps of each other. GetHashCode returns 0,
    /// so every pair is settled by Equals.
    /// </summary>
    class Approx : System.Collections.Generic.IEqualityComparer<Vector3>
    {
        readonly float _eps;
        public Approx(float eps) { _eps = eps; }
        public bool Equals(Vector3 a, Vector3 b) { return Vector3.Distance(a, b) <= _eps; }
        public int GetHashCode(Vector3 v) { return 0; }
    }
}
