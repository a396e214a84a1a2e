/*
 * Each test builds buildings with NewBuilding and bottom or grid objects on a site booted from a
 * table of stub prefabs and materials, then reads back the meshes, uvs and transforms they
 * produce. The tile and shadow test wires a BuildingBottom and an ObstacleBottom to one HomeMap
 * parent and reads three meshes by object name. The late map data is driven once from a Lua script
 * through its registered wrap and once directly. The grid snapping test needs HelpRoot with
 * BuildingArea and ClickArea children to exist before the tester's first frame.
 */
using System.Linq;
using Lannotro.Q5.Base;
using LuaInterface;
using UnityEngine;
using Xunit;

/// <summary>
/// The building placement: ground tiles and shadows of the buildings, the selection grid, the wall
/// map data (from Lua through its wrap) and the grid snapping tool.
/// </summary>
public class PlacementTests
{
    const string kBuild = "Assets/Prefabs/build/b10101/b10101.prefab";
    const string kWall = "Assets/Prefabs/build/wall_1.prefab";
    const string kQuad = "Assets/Prefabs/others/BottomQuad.prefab";

    /// <summary>
    /// The table alternates asset path and content: prefabs get a JSON description of name,
    /// components and children, materials get "null".
    /// </summary>
    static UpdateSite Boot()
    {
        // One description serves both the BottomQuad and BottomGrid prefabs.
        const string quad = "{\"name\":\"Quad\",\"components\":[\"MeshFilter\",\"MeshRenderer\"]}";
        return BattleSite.Boot(new[] {
            kBuild, "{\"name\":\"build_10101\",\"components\":[\"MeshFilter\",\"MeshRenderer\"]}",
            kWall, "{\"name\":\"wall_1\",\"components\":[\"MeshFilter\",\"MeshRenderer\"],\"children\":[{\"name\":\"wall_1\"},{\"name\":\"link_a\"}]}",
            kQuad, quad, "Assets/Prefabs/others/BottomGrid.prefab", quad, "Assets/Common/Materials/BottomGrid.mat", "null",
            "Assets/Common/Materials/BuildingBottom.mat", "null", "Assets/Common/Materials/BuildingShadow.mat", "null",
            "Assets/Effects/E_build/e_build_movearrow01/e_build_movearrow01.prefab", "{\"name\":\"e_build_movearrow01\"}" });
    }

    /// <summary>
    /// Init with the id comes last, after asset path, pages and footprint; the selection grid later
    /// finds buildings by that id. Here the footprint is square, so size 2 at (10, 0, 10) gives the
    /// tile Square(10, 10, 1).
    /// </summary>
    static T NewBuilding<T>(int id, string path, Vector3 pos, int size, int bottom, int shadow) where T : Building
    {
        var b = new GameObject("building_" + id).AddComponent<T>();
        b.transform.position = pos;
        b.InitAssetPath(path, bottom, shadow);
        b.InitBottoms(size, size);
        b.Init(id);
        return b;
    }

    /// <summary>
    /// Corners run +x+z, +x−z, −x−z, −x+z, the order the meshes below use; Square(10, 10, 1) is
    /// (11,0,11), (11,0,9), (9,0,9), (9,0,11).
    /// </summary>
    static Vector3[] Square(float x, float z, float half)
    {
        return new[] { new Vector3(x + half, 0, z + half), new Vector3(x + half, 0, z - half), new Vector3(x - half, 0, z - half), new Vector3(x - half, 0, z + half) };
    }

    /// <summary>
    /// GameObject.Find returns one match, so the mesh object names must be unique in the scene.
    /// </summary>
    static Mesh MeshOf(string name) { return GameObject.Find(name).GetComponent<MeshFilter>().sharedMesh; }

    [Fact]
    public void BuildingTilesAndShadowsLandInTheirThreeMeshes()
    {
        using var site = Boot();
        var home = new GameObject("HomeMap");
        GameObject quad = PostTipsBase.CreateBottomQuad("BuildingBottom", kQuad);
        var bottom = quad.AddComponent<BuildingBottom>();
        bottom.SetMaterialPath("Assets/Common/Materials/BuildingBottom.mat");
        bottom.InitGameObject(quad, false, false);
        bottom.InitPostTipsData(home, 0, 0);
        bottom.CreateBottomMaterial("Assets/Common/Materials/BuildingShadow.mat", "BuildingShadow", new Vector3(0, 0.02f, 0), false, false);
        bottom.SetBottomsPageCount(4, 4);

        NewBuilding<Building>(701, kBuild, new Vector3(10, 0, 10), 2, 2, 3);
        Building moving = NewBuilding<Building>(702, kBuild, new Vector3(20, 0, 10), 2, 2, 3);
        moving.SetBottomArrow(true);
        WallBuilding wall = NewBuilding<WallBuilding>(703, kWall, new Vector3(4, 0, 6), 1, 0, 0);
        // The wall's link shadow lands in BuildingShadowLink as a unit square on the wall, at
        // Square(4, 6, 0.5).
        wall.SetLinkBottomDatas(0, 1);

        GameObject obstacleQuad = PostTipsBase.CreateBottomQuad("ObstacleBottom", kQuad);
        var obstacle = obstacleQuad.AddComponent<ObstacleBottom>();
        obstacle.SetMaterialPath("Assets/Common/Materials/BuildingBottom.mat");
        obstacle.InitGameObject(obstacleQuad, false, false);
        obstacle.InitPostTipsData(home, 0, 0);
        obstacle.SetBottomsPageCount(4, 4);
        // Pointing the obstacle at the building bottom is what puts the obstacle's shadow into the
        // same BuildingShadow mesh, after the buildings' shadows.
        obstacle.SetShadowBottom(bottom);
        obstacle.AddObstacleData(Square(30, 2, 1), 4, 2);
        obstacle.UpdateDataToMesh();

        Mesh tiles = quad.GetComponent<MeshFilter>().sharedMesh;
        Mesh shadows = MeshOf("BuildingShadow");
        Mesh links = MeshOf("BuildingShadowLink");
        Assert.Same(home.transform, GameObject.Find("BuildingShadow").transform.parent);
        // The moving building (its arrows shown) and the wall (page 0) have no tile.
        Assert.Equal(Square(10, 10, 1), tiles.vertices);
        // With page counts (4, 4) each page is a 0.5 square: page 2 starts at (0.5, 0), page 3
        // (the shadows) at (0, 0.5), page 4 (the obstacle tile) at (0.5, 0.5).
        Assert.Equal(new[] { new Vector2(0.5f, 0), new Vector2(0.5f, 0.5f), new Vector2(1, 0.5f), new Vector2(1, 0) }, tiles.uv);
        Assert.Equal(new[] { 0, 1, 2, 2, 3, 0 }, tiles.triangles);
        // Building shadows first, then the obstacle's.
        Assert.Equal(Square(10, 10, 1).Concat(Square(30, 2, 1)), shadows.vertices);
        Assert.Equal(new Vector2(0, 0.5f), shadows.uv[0]);
        Assert.Equal(new Vector2(0.5f, 0), shadows.uv[4]);
        Assert.Equal(new[] { 0, 1, 2, 2, 3, 0, 4, 5, 6, 6, 7, 4 }, shadows.triangles);
        Assert.Equal(Square(4, 6, 0.5f), links.vertices);
        Assert.Equal(Square(30, 2, 1), obstacleQuad.GetComponent<MeshFilter>().sharedMesh.vertices);
        Assert.Equal(new Vector2(0.5f, 0.5f), obstacleQuad.GetComponent<MeshFilter>().sharedMesh.uv[0]);

        // Updating all buildings gives the moving one its tile too, so two tiles make 8 vertices;
        // turning link shadows off empties the link mesh.
        bottom.SetAllBuildingUpdate(true);
        wall.SetLinkShadowState(false);
        bottom.UpdateDataToMesh();
        Assert.Equal(8, tiles.vertexCount);
        Assert.Equal(0, links.vertexCount);
        // With bottom updates off, destroying a building and updating leaves the tile mesh at 8
        // vertices.
        bottom.SetBottomUpdateState(false);
        moving.Destroy();
        bottom.UpdateDataToMesh();
        Assert.Equal(8, tiles.vertexCount);
    }

    [Fact]
    public void SelectionGridCoversTheBuildingAndStaysOnAWallGroup()
    {
        using var site = Boot();
        // A size 3 footprint centred at (10, 10) spans 8.5 to 11.5 on both axes, nine unit cells.
        Building b = NewBuilding<Building>(711, kBuild, new Vector3(10, 0, 10), 3, 1, 1);
        Building w1 = NewBuilding<Building>(712, kBuild, new Vector3(2, 0, 2), 1, 1, 1);
        Building w2 = NewBuilding<Building>(713, kBuild, new Vector3(3, 0, 2), 1, 1, 1);
        BuildingBottomSelected grid = BuildingBottomSelected.Instance();
        Assert.Same(grid, BuildingBottomSelected.Instance());
        GameObject go = grid.gameObject;

        grid.UpdateMesh2BuildingByBuildingId(711);
        Mesh mesh = go.GetComponent<MeshFilter>().sharedMesh;
        Assert.Same(b.transform, go.transform.parent);
        Assert.Equal(1f, go.GetComponent<Renderer>().material.GetFloat("_Useful"));
        // Nine cells over the 3 by 3 footprint, corners, edges and middle from the 3 by 3 atlas.
        Assert.Equal(36, mesh.vertexCount);
        Assert.Equal(54, mesh.triangles.Length);
        Assert.Equal(new Vector3(8.5f, 0, 8.5f), mesh.bounds.min);
        Assert.Equal(new Vector3(11.5f, 0, 11.5f), mesh.bounds.max);
        // The first cell is the +x+z corner, from 10.5 to 11.5.
        Assert.Equal(new[] { new Vector3(11.5f, 0, 11.5f), new Vector3(11.5f, 0, 10.5f), new Vector3(10.5f, 0, 10.5f), new Vector3(10.5f, 0, 11.5f) }, mesh.vertices.Take(4));
        Vector2[] uv = mesh.uv;
        // A 3 by 3 atlas puts page p at ((p − 1) % 3, (p − 1) / 3) thirds: page 5 at (1/3, 1/3),
        // page 2 at (1/3, 0).
        Assert.Equal(new Vector2(0, 0), uv[0]);                       // page 1, first corner
        Assert.Equal(new Vector2(1f / 3, 1f / 3), uv[4 * 4]);         // page 5, the middle cell
        Assert.Equal(new Vector2(1f / 3, 0), uv[1 * 4]);              // page 2, an edge

        // Two adjacent 1 by 1 buildings give two cells, 8 vertices, and the grid is parented to
        // the first in the list.
        grid.UpdateMesh2BuildingByBuildingIdList(new[] { 712, 713 });
        Assert.Same(w1.transform, go.transform.parent);
        Assert.Equal(8, mesh.vertexCount);
        Assert.Equal(new Vector3(1.5f, 0, 1.5f), mesh.bounds.min);
        Assert.Equal(new Vector3(3.5f, 0, 2.5f), mesh.bounds.max);
        // While a group is shown, a single-id update and RemoveBottomMesh leave the grid active
        // and the mesh unchanged; only an empty list hides it and drops its parent.
        grid.UpdateMesh2BuildingByBuildingId(711);
        grid.RemoveBottomMesh();
        Assert.True(go.activeSelf);
        Assert.Equal(8, mesh.vertexCount);
        grid.UpdateMesh2BuildingByBuildingIdList(new int[0]);
        Assert.False(go.activeSelf);
        Assert.Null(go.transform.parent);

        // A 4 by 2 footprint: its ground tile and its grid span 4 along x and 2 along z, in unit cells.
        Building wide = NewBuilding<Building>(714, kBuild, new Vector3(20, 0, 10), 1, 1, 1);
        // The 4 by 2 footprint replaces the size 1 given to NewBuilding, so the grid has 8 cells,
        // 32 vertices.
        wide.InitBottoms(4, 2);
        Assert.Equal(new[] { new Vector3(22, 0, 11), new Vector3(22, 0, 9), new Vector3(18, 0, 9), new Vector3(18, 0, 11) }, wide.GetBottomsEdgePos(wide.GetPosition()));
        grid.UpdateMesh2BuildingByBuildingId(714);
        Assert.Equal(32, mesh.vertexCount);
        Assert.Equal(new Vector3(18, 0, 9), mesh.bounds.min);
        Assert.Equal(new Vector3(22, 0, 11), mesh.bounds.max);
        Assert.Equal(new[] { new Vector3(22, 0, 11), new Vector3(22, 0, 10), new Vector3(21, 0, 10), new Vector3(21, 0, 11) }, mesh.vertices.Take(4));
    }

    [Fact]
    public void LateMapDataKeepsTheLowerStateAndReadsItsTempGridFromLua()
    {
        using var site = new UpdateSite();
        site.Boot();
        // The frame limit is large because Lua comes up during the site's start only after an
        // unknown number of frames.
        Assert.True(Player.RunUntil(() => LuaClient.GetMainState() != null, 1000000), "the start did not bring up Lua");
        LuaState L = LuaClient.GetMainState();
        // Registering inside the null module makes BuildingLateMapData a global the script can
        // reach.
        L.BeginModule(null);
        BuildingLateMapDataWrap.Register(L);
        L.EndModule();
        L.DoString(@"
function Run()
  local m = BuildingLateMapData.New()
  m:InitMapData(5, 3, 0, -1)
  m:UpdateLateMapData(1, 1, 7, 4)
  m:UpdateLateMapData(1, 1, 6, 9)
  local kept = m:GetMapData(1, 1)
  m:UpdateLateMapData(1, 1, 3, 2)
  local lower = m:GetMapData(1, 1)
  m.isCheckTempData = true
  local temp = m:GetMapData(1, 1)
  local off = m:GetMapData(7, 1)
  m:InitTempData()
  local cleared = m:GetMapData(1, 1)
  BuildingLateMapData.ClearWallAllUvPoint()
  BuildingLateMapData.SetWallMapPageCount(9)
  BuildingLateMapData.InitWallAllUvPoint(4, 2)
  local ok, err = pcall(m.GetMapData, m, 1)
  local okNew, errNew = pcall(BuildingLateMapData.New, 1)
  return kept, lower, temp, off, cleared, m.isCheckTempData, BuildingLateMapData.GetWallMapPageCount(),
    BuildingLateMapData.GetWallUvPointData(0, 0), BuildingLateMapData.GetWallUvPointData(2, 1), ok, err, okNew, errNew
end", "placement");
        object[] r = ioo.gameManager.CallLuaMethod("Run");
        // The third arguments run 7, 6, 3: the value stays 4 after the call with 6 and becomes 2
        // after the call with 3. The temp view reads 0, (7, 1) is off the 5-wide map and reads 0,
        // and after InitTempData the temp view reads the stored 2 while isCheckTempData stays
        // true.
        Assert.Equal(new object[] { 4.0, 2.0, 0.0, 0.0, 2.0, true, 9.0 }, r.Take(7).ToArray());
        var first = (BuildingLateMapData.UvPointData)r[7];
        var third = (BuildingLateMapData.UvPointData)r[8];
        // With 9 wall pages and a 4 by 2 point grid, point (0, 0) is page 4 with uv (0, 1/3) and
        // point (2, 1) is page 9.
        Assert.Equal(4, first.GetPageIndex());
        Assert.Equal(new Vector2(0, 1f / 3), first.GetUvPoint(0));
        Assert.Equal(9, third.GetPageIndex());
        // The wrap rejects the wrong argument counts with Lua errors that pcall catches, for the
        // method and for the constructor.
        Assert.False((bool)r[9]);
        Assert.Contains("takes '2' arguments", (string)r[10]);
        Assert.False((bool)r[11]);
        Assert.Contains("invalid arguments to ctor method: BuildingLateMapData.New", (string)r[12]);
    }

    [Fact]
    public void LateMapDataTakesALargerSizeOnASecondInit()
    {
        var m = new BuildingLateMapData();
        m.InitMapData(3, 2, 0, -1);
        // The second, larger init must take effect, or (4, 2) would lie outside the 3 by 2 map.
        m.InitMapData(5, 3, 0, -1);
        m.UpdateLateMapData(4, 2, 7, 4);
        Assert.Equal(4, m.GetMapData(4, 2));
    }

    [Fact]
    public void GridTesterSnapsTheFootprintToTheGridOnceItStops()
    {
        Game.Boot();
        var help = new GameObject("HelpRoot");
        var area = new GameObject("BuildingArea");
        area.transform.SetParent(help.transform);
        area.transform.position = new Vector3(10, 0, 6);
        // The area's scale sets the grid's extent and its position the grid origin the tester
        // measures against.
        area.transform.localScale = new Vector3(15, 1, 11);
        var click = new GameObject("ClickArea");
        click.transform.SetParent(help.transform);
        // ClickArea's height is the y the tester moves onto.
        click.transform.position = new Vector3(0, 0.2f, 0);

        var go = new GameObject("tester");
        go.transform.position = new Vector3(5.2f, 3, 7.9f);
        var tester = go.AddComponent<GridTester>();
        // The first frame only sets y to 0.2; x and z are untouched.
        Player.RunFrame();
        Assert.Equal(new Vector3(5.2f, 0.2f, 7.9f), go.transform.position);
        Player.RunFrames(2);
        // The area's lower corner is (3, 1); the 3 by 3 footprint's centre sits 1.5 past a cell edge.
        Assert.Equal(new Vector3(4.5f, 0.2f, 7.5f), go.transform.position);
        Assert.Equal(0, tester.gridX);
        Assert.Equal(5, tester.gridY);

        // Moving the tester delays the snap by a frame: that frame keeps the position, the next
        // snaps it to (9.5, 1.5), whose footprint corner z of 0 is one below the area's, so gridY
        // is −1.
        go.transform.position = new Vector3(9.9f, 0.2f, 2.2f);
        Player.RunFrame();
        Assert.Equal(new Vector3(9.9f, 0.2f, 2.2f), go.transform.position);
        Player.RunFrame();
        Assert.Equal(new Vector3(9.5f, 0.2f, 1.5f), go.transform.position);
        Assert.Equal(-1, tester.gridY);
    }
}
