using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The ground overlays: the shared placement map data, the placeable-area texture, the home-map
/// tile mesh with its fade, and the scene grid. The map is 6 wide and 4 high throughout.
/// </summary>
public class GroundOverlayTests
{
    const string kQuad = "Assets/Prefabs/others/PostTipsQuad.prefab";
    const string kMat = "Assets/Common/Materials/PostTips.mat";

    static UpdateSite Boot()
    {
        return BattleSite.Boot(new[] {
            kQuad, "{\"name\":\"PostTipsQuad\",\"components\":[\"MeshFilter\",\"MeshRenderer\"]}", kMat, "null", "Assets/Common/Textures/home/PostArea.png", "null", "Assets/Common/Materials/GridObject.mat", "null",
            "Assets/Prefabs/others/SceneGrid.prefab", "{\"name\":\"SceneGrid\",\"components\":[\"MeshFilter\",\"MeshRenderer\",\"SceneGrid\"]}" });
    }

    static PostTipsMapData Map(bool onlyUpdateChange)
    {
        PostTipsMapData map = PostTipsMapData.Instance();
        map.ClearWidgetCallBack();
        map.InitMapData(6, 4, 0, -1);
        map.ClearChangeDatas();
        map.onlyUpdateChange = onlyUpdateChange;
        return map;
    }

    /// <summary>Fills the 3x3 block whose centre is (cx, cy).</summary>
    static void Fill(PostTipsMapData map, int cx, int cy, int state)
    {
        for (int x = cx - 1; x <= cx + 1; x++)
            for (int y = cy - 1; y <= cy + 1; y++)
                map.UpdateMapData(x, y, state);
    }

    /// <summary>The editor's building area: a renderer whose texture's alpha is (x + 1) / 10.</summary>
    static GameObject BuildingArea(string name)
    {
        var tex = new Texture2D(6, 4, TextureFormat.RGBA32, false);
        for (int x = 0; x < 6; x++)
            for (int y = 0; y < 4; y++)
                tex.SetPixel(x, y, new Color(0, 0, 0, (x + 1) / 10f));
        var go = new GameObject(name);
        go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Q5/Editor")) { mainTexture = tex };
        return go;
    }

    static Texture2D Shown(GameObject area) { return (Texture2D)area.GetComponent<Renderer>().sharedMaterial.mainTexture; }

    [Fact]
    public void MapDataMasksChangedCellsAndCallsTheCallbacksStillRegistered()
    {
        PostTipsMapData map = Map(true);
        var calls = new List<string>();
        map.AddWidgetCallBack(args => calls.Add("a" + args[0] + args[1]));
        int b = map.AddWidgetCallBack(args => calls.Add("b" + args[0] + args[1]));
        map.AddWidgetCallBack(args => calls.Add("c" + args[0] + args[1]));
        map.RemoveWidgetCallBack(b);

        map.UpdateMapData(1, 1, 5);
        map.UpdateWidget();
        // The changed cell and its eight neighbours, each to the two callbacks left.
        Assert.Equal(18, calls.Count);
        Assert.Equal(9, calls.Count(c => c[0] == 'a'));
        Assert.Equal(9, calls.Count(c => c[0] == 'c'));
        Assert.Contains("c22", calls);
        // A bit is cleared for each empty neighbour; off the map counts as filled.
        Assert.Equal(16, map.GetWidget(1, 1));
        Assert.Equal(511 - 32 - 2 - 16, map.GetWidget(0, 0));
        Assert.Equal(0, map.GetWidget(4, 1));

        calls.Clear();
        map.UpdateMapData(1, 1, 5);
        map.UpdateWidget();
        Assert.Empty(calls);

        map.onlyUpdateChange = false;
        map.UpdateMapData(1, 1, -1);
        map.UpdateWidget();
        Assert.Equal(48, calls.Count);
        Assert.Equal(511 - 8 - 32 - 128 - 2 - 4 - 64 - 1 - 256 - 16, map.GetWidget(4, 1));
    }

    [Fact]
    public void PlaceableAreaWritesEdgePagesAndAlphaPerCellMirrored()
    {
        using var site = Boot();
        PostTipsMapData map = Map(false);
        GameObject area = BuildingArea("BuildingArea");
        var tips = area.AddComponent<PostTipsArea>();
        tips.SetUvWidgetIndex(511, 32);
        tips.SetUvWidgetIndex(511 - 8 - 64 - 1, 8);
        tips.InitByBuildingArea(area);
        Assert.Equal("Q5/PostArea", area.GetComponent<Renderer>().sharedMaterial.shader.name);
        Assert.Equal(FilterMode.Point, Shown(area).filterMode);
        Assert.Equal(new Color(0.3f, 0, 0, 0.3f), Shown(area).GetPixel(2, 1));

        Fill(map, 1, 1, 7);
        tips.UpdateDataToMesh();
        Texture2D tex = Shown(area);
        // Cell (i, j) is pixel (5 - i, 3 - j): red and green carry the edge page / 64, alpha the
        // source's alpha, or 0 where the whole block around the cell is filled.
        Assert.Equal(new Color(0.5f, 0.5f, 0, 0.2f), tex.GetPixel(1, 1));      // (4, 2): nothing filled near
        Assert.Equal(new Color(0.125f, 0.125f, 0, 0.3f), tex.GetPixel(2, 2));  // (3, 1): filled on its left
        Assert.Equal(new Color(0, 0, 0, 0), tex.GetPixel(4, 2));               // (1, 1): centre of the block

        // A second area on the same map data goes on updating when the first is destroyed.
        GameObject other = BuildingArea("OtherArea");
        var second = other.AddComponent<PostTipsArea>();
        second.SetUvWidgetIndex(511, 32);
        second.InitByBuildingArea(other);
        Object.Destroy(area);
        Player.RunFrame();
        Fill(map, 1, 1, 0);
        second.UpdateDataToMesh();
        Assert.Equal(new Color(0.5f, 0.5f, 0, 0.5f), Shown(other).GetPixel(4, 2));
    }

    [Fact]
    public void NewCanPostAreaShowsTheCellsOfItsOwnMapData()
    {
        using var site = Boot();
        PostTipsMapData shared = Map(true);
        GameObject area = BuildingArea("CanPostArea");
        var tips = area.AddComponent<NewCanPostTipsArea>();
        tips.SetUvWidgetIndex(16, 4);
        tips.InitByBuildingArea(area);

        tips.UpdateMapData(4, 2, 7);
        tips.UpdateDataToMesh();
        Assert.Equal(new Color(0.0625f, 0.0625f, 0, 0.2f), Shown(area).GetPixel(1, 1));  // (4, 2)
        Assert.Equal(0f, Shown(area).GetPixel(5, 3).a);                                 // (0, 0): not changed
        Assert.Equal(0, shared.GetMapData(4, 2));
    }

    [Fact]
    public void HomeMapTilesEdgeTheFilledCellsAndFadeInAndOut()
    {
        using var site = Boot();
        PostTipsMapData map = Map(true);
        var home = new GameObject("HomeMap");
        GameObject quad = PostTipsBase.CreateBottomQuad("ScenePostTips", kQuad);
        var tips = quad.AddComponent<ScenePostTips>();
        tips.SetMaterialPath(kMat);
        tips.InitGameObject(quad, false, false);
        tips.InitPostTipsData(home, 0.5f, -0.5f);
        Assert.Same(home.transform, quad.transform.parent);
        Assert.Equal(new Vector3(0.5f, 0.01f, -0.5f), quad.transform.localPosition);

        tips.SetUvWidgetIndex(511 - 8 - 1, 6);
        Fill(map, 2, 1, 7);
        tips.UpdateDataToMesh();
        Mesh mesh = quad.GetComponent<MeshFilter>().sharedMesh;
        // One quad per filled cell but those whose block is all filled, off the map counting as
        // filled: the centre (2, 1) and (2, 0) on the map's edge.
        Assert.Equal(28, mesh.vertexCount);
        Assert.Equal(42, mesh.triangles.Length);
        Assert.Equal(new[] { new Vector3(1, 0, 0), new Vector3(1, 0, 1), new Vector3(2, 0, 1), new Vector3(2, 0, 0) }, mesh.vertices.Take(4));
        Assert.Equal(new[] { new Vector2(0.625f, 0), new Vector2(0.625f, 0.125f), new Vector2(0.75f, 0.125f), new Vector2(0.75f, 0) }, mesh.uv.Take(4));

        Material mat = quad.GetComponent<Renderer>().material;
        int done = 0;
        tips.animateFinishedCallBack = args => done++;
        tips.SetAnimateData(0.8f, 0f, 0.5f);
        Assert.Equal(0f, mat.GetColor("_Color").a);
        tips.ShowPostTips(true, true);
        Player.RunFrames(15);
        Assert.InRange(mat.GetColor("_Color").a, 0.35f, 0.45f);
        Assert.Equal(0, done);
        Player.RunFrames(20);
        Assert.Equal(0.8f, mat.GetColor("_Color").a);
        Assert.Equal(1, done);
        Assert.True(quad.activeSelf);

        tips.ShowPostTips(false, true);
        Player.RunFrames(15);
        Assert.InRange(mat.GetColor("_Color").a, 0.35f, 0.45f);
        Player.RunFrames(20);
        Assert.Equal(0f, mat.GetColor("_Color").a);
        Assert.Equal(2, done);
        Assert.False(quad.activeSelf);

        // A placeable area on the same map data goes on updating when the overlay is destroyed.
        GameObject areaGo = BuildingArea("BuildingArea");
        var area = areaGo.AddComponent<PostTipsArea>();
        area.SetUvWidgetIndex(511, 32);
        area.InitByBuildingArea(areaGo);
        Object.Destroy(quad);
        Player.RunFrame();
        Fill(map, 2, 1, 0);
        area.UpdateDataToMesh();
        Assert.Equal(new Color(0.5f, 0.5f, 0, 0.4f), Shown(areaGo).GetPixel(3, 2));  // (2, 1)
    }

    [Fact]
    public void SceneGridHasOneQuadPerFreeCellOnAMapThatIsNotSquare()
    {
        using var site = Boot();
        GameObject go = ioo.resourceManager.SpawnGameObject("Assets/Prefabs/others/SceneGrid.prefab");
        var grid = go.GetComponent<SceneGrid>();
        // Column x of a 4 by 3 map holds cells x * 3 .. x * 3 + 2; cells (0, 1) and (3, 2) are free.
        int[] cells = Enumerable.Repeat(1, 12).ToArray();
        cells[1] = 0;
        cells[11] = 0;
        grid.BuildMesh(cells, 4, 3);
        Mesh mesh = go.GetComponent<MeshFilter>().sharedMesh;
        Assert.Equal(new[] {
            new Vector3(-2, 0, 0), new Vector3(-2, 0, 1), new Vector3(-1, 0, 1), new Vector3(-1, 0, 0),
            new Vector3(1, 0, 1), new Vector3(1, 0, 2), new Vector3(2, 0, 2), new Vector3(2, 0, 1) }, mesh.vertices);
        Assert.Equal(new[] { 0, 1, 2, 2, 3, 0, 4, 5, 6, 6, 7, 4 }, mesh.triangles);
        Assert.False(go.GetComponent<MeshRenderer>().receiveShadows);

        // A free 196 by 196 map has more vertices than 16-bit indices reach.
        grid.BuildMesh(new int[196 * 196], 196, 196);
        Assert.Equal(4 * 196 * 196, mesh.vertexCount);
    }
}
