/*
 * Boots the site, waits for Lua, registers the camera wraps and runs one Lua function. That
 * function builds and drives a MainCamControl and an ExploreCamControl, then returns what it
 * observed for C# to check alongside the cameras' transforms. The site belongs to the test class
 * instance, so xUnit disposes it after each test.
 */
using System;
using LuaInterface;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

/// <summary>Scripts build and drive the camera controllers through their wraps in the start's Lua main state.</summary>
public class CameraLuaTests : IDisposable
{
    readonly UpdateSite site = new UpdateSite();

    public void Dispose() { site.Dispose(); }

    [Fact]
    public void LuaBuildsAndDrivesBothControllersThroughTheirWraps()
    {
        site.Boot();
        // Frames run until the main Lua state exists, up to the given limit, so a start that never
        // finishes fails the test instead of hanging it.
        Assert.True(Player.RunUntil(() => LuaClient.GetMainState() != null, 1000000), "the start did not bring up Lua");
        LuaState L = LuaClient.GetMainState();
        // At the global module paths LuaBinder gives them.
        L.BeginModule(null);
        ExploreCamControlWrap.Register(L);
        MainCamControlWrap.Register(L);
        MainCamFactorWrap.Register(L);
        CamCtrlBaseWrap.Register(L);
        L.EndModule();

        Camera cam = Camera.main;
        var player = new GameObject("Player");
        player.AddComponent<Animator>();
        player.transform.position = new Vector3(3, 0, 3);
        var target = new GameObject("Target").transform;
        target.position = new Vector3(4, 0, 6);
        Camera cam2 = new GameObject("ExploreCamera").AddComponent<Camera>();
        var explore = new ExploreCamFactor { minX = -50, maxX = 50, minZ = -50, maxZ = 50, fieldOfView = 45 };
        L.DoString(@"
function Run(cam, player, target, ef, cam2)
  local moves = 0
  local f = MainCamFactor.New()
  f.minY = 10  f.maxY = 40
  f.minXForMinY = -20  f.maxXForMinY = 20  f.minZForMinY = -40  f.maxZForMinY = 40
  f.minXForMaxY = -5  f.maxXForMaxY = 5  f.minZForMaxY = -30  f.maxZForMaxY = 30
  f.dragMinSensitivity = 1  f.dragMaxSensitivity = 1  f.moveFactor = 1
  f.fieldOfViewForMinY = 30  f.fieldOfViewForMaxY = 50
  f.mainPos = {x = 0, y = 40, z = 0}
  f.mainAnimId = 3.9
  local c = MainCamControl.New(cam)
  c:SetMainData(f)
  c:SetOnMoveCallback(function(pos) moves = moves + 1 end)
  c:InitCamera(f.mainPos, {x = f.rotateX, y = 0, z = 0})
  c:DragCamera({x = 1, y = 0, z = 0})
  c:SetPlayer(player)
  local badFactor = pcall(c.SetMainData, c, 1)
  local badNew = pcall(MainCamFactor.New, 1)

  local e = ExploreCamControl.New(cam2)
  e:SetExploreData(ef)
  e:InitCamera({x = 0, y = 5, z = -10}, {x = 30, y = 0, z = 0}, {x = 0, y = 0, z = 0})
  e:CameraJumpToObject(target)
  local to = e:CameraMoveToTargetPos({x = 1, y = 0, z = 1})
  return c, c:GetFactors() == f, f.mainAnimId, moves, c:GetIsCameraAutoMove(), badFactor, badNew, e, to.x, to.z
end", "camera");
        // Values come back as an object array, with Lua numbers as doubles, which is why the
        // comparisons below use 3.0 and 1.0.
        object[] r = ioo.gameManager.CallLuaMethod("Run", cam, player, target, explore, cam2);

        var main = Assert.IsType<MainCamControl>(r[0]);
        Assert.Equal(true, r[1]);
        // mainAnimId was assigned 3.9 in Lua and reads back as 3, so the field keeps only the
        // whole part. The one move callback comes from the single drag, and both pcalls with a bad
        // argument return false.
        Assert.Equal(3.0, r[2]);
        Assert.Equal(1.0, r[3]);
        Assert.Equal(false, r[4]);
        Assert.Equal(false, r[5]);
        Assert.Equal(false, r[6]);
        // Dragged by a whole viewport at the highest height: held at that height's X bound.
        Assert.Equal(5f, cam.transform.position.x, 3);
        // Height 40 is maxY, so the field of view is fieldOfViewForMaxY. After SetPlayer, the
        // player sits at the origin with a NavMeshAgent added.
        Assert.Equal(50f, cam.fieldOfView, 3);
        Assert.Equal(Vector3.zero, player.transform.position);
        Assert.NotNull(player.GetComponent<NavMeshAgent>());

        Assert.IsType<ExploreCamControl>(r[7]);
        // The returned position is the target (1, 0, 1) shifted by the camera's initial z offset
        // of -10, giving x 1 and z -9.
        Assert.Equal(1.0, (double)r[8], 3);
        Assert.Equal(-9.0, (double)r[9], 3);
        Assert.Equal(45f, cam2.fieldOfView);
        // Jumped to the target's view (4, 5, -4), then one smooth step toward the view of (1, 0, 1).
        Assert.InRange(cam2.transform.position.x, 1f, 3.99f);
        Assert.InRange(cam2.transform.position.z, -9f, -4.01f);
    }
}
