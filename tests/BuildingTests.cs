/*
 * Drives Building and its subclasses inside a booted battle site whose prefabs are supplied as
 * JSON descriptions keyed by asset path, then checks the scene after a set number of simulated
 * frames. Each test builds its buildings through NewBuilding and finds the instantiated model
 * through Model, so assertions can reach the batched mesh, the base plate and the gua_hp anchor.
 * The batch root, the object registry and the ruin root are shared by every building in a site, so
 * the counts they report cover every building made in that test.
 */
using System.Linq;
using Lannotro.Q5.Base;
using Lannotro.Q5.Battle;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

public class BuildingTests
{
    const string kBuild = "Assets/Prefabs/build/b10101/b10101.prefab";

    static Mesh Quad()
    {
        // This is four vertices in two triangles, so each batched building adds exactly 4 vertices
        // to the merged mesh, and two buildings give 8.
        return new Mesh { vertices = new[] { Vector3.zero, Vector3.right, Vector3.forward, new Vector3(1, 0, 1) }, triangles = new[] { 0, 2, 1, 1, 2, 3 } };
    }

    // The building's own mesh is batched; its base plate ("b...") is the part whose materials change.
    static UpdateSite BootBattle(params string[] art)
    {
        // Arguments come as pairs of path and description. The building prefab yields a
        // build_10101 model with a b10101_base plate and a gua_hp anchor.
        return BattleSite.Boot(art.Concat(new[] {
            kBuild, "{\"name\":\"build_10101\",\"components\":[\"MeshFilter\",\"MeshRenderer\",\"BoxCollider\"],\"children\":[" +
            "{\"name\":\"b10101_base\",\"components\":[\"MeshFilter\",\"MeshRenderer\"]},{\"name\":\"gua_hp\"}]}",
            "Assets/UI/blood/prefab/HpBar.prefab", "{\"name\":\"HpBar\",\"children\":[{\"name\":\"ImgC_Blood\",\"components\":[\"Image\"]}]}" }).ToArray());
    }

    /// <summary>
    /// Init receives the id that ObjectManager later looks the building up by, and it runs after
    /// the layer, asset path and hp bar are set.
    /// </summary>
    static Building NewBuilding(int id, Vector3 pos)
    {
        var b = new GameObject("building_" + id).AddComponent<Building>();
        b.transform.position = pos;
        b.SetObjectLayer(9);
        b.InitAssetPath(kBuild, 1, 2);
        b.InitUI("Assets/UI/blood/prefab/HpBar.prefab", new GameObject("Canvas"), Camera.main, null);
        b.Init(id);
        return b;
    }

    /// <summary>
    /// Searches inactive children too and matches the build_ prefix, which picks the model rather
    /// than its b10101_base plate.
    /// </summary>
    static GameObject Model(Building b) { return b.GetComponentsInChildren<MeshFilter>(true).First(f => f.name.StartsWith("build_")).gameObject; }

    [Fact]
    public void BuildingBurnsThroughItsExplosionStagesAndDiesIntoARuin()
    {
        using var site = BootBattle("Assets/Effects/fire1.prefab", "{\"name\":\"fire1\",\"components\":[\"EffectInfoBase\"]}",
            "Assets/Effects/boom.prefab", "{\"name\":\"boom\"}", "Assets/Prefabs/build/ruin.prefab", "{\"name\":\"ruin\",\"components\":[\"Animator\"]}",
            "Assets/Materials/crack1.mat", "null", "Assets/Materials/crack2.mat", "null");
        // crack1 applies below 70 and crack2 below 40, and fire1 burns below 50.
        ObjectManager.Instance.AddExplodeConfigOneItem("b1", "Assets/Materials/crack1.mat", 70);
        ObjectManager.Instance.AddExplodeConfigOneItem("b1", "Assets/Materials/crack2.mat", 40);
        ObjectManager.Instance.AddBurningEffect("fire1", 50, "Assets/Effects/fire1.prefab");
        ObjectManager.Instance.AddExplodeEffect("boom", "Assets/Effects/boom.prefab");
        Building b = NewBuilding(601, new Vector3(10, 0, 10));
        MeshRenderer plate = Model(b).transform.Find("b10101_base").GetComponent<MeshRenderer>();
        plate.sharedMaterial = new Material(Shader.Find("Q5/Building")) { name = "b10101_mat" };
        b.SetExplodeId("b1");
        b.AddBurningEffectId("fire1");
        b.SetExplodeEffectId("boom");

        b.SetHpPercent(0.8f);
        Assert.Single(plate.sharedMaterials);
        // At 0.65 only the 70 threshold has been crossed. The plate material becomes a
        // per-renderer copy with crack1 appended, but the fire has not started yet.
        b.SetHpPercent(0.65f);
        Assert.Equal(new[] { "b10101_mat (Instance)", "crack1" }, plate.sharedMaterials.Select(m => m.name));
        Assert.Null(GameObject.Find("fire1(Clone)") ?? GameObject.Find("fire1"));
        b.SetHpPercent(0.3f);
        Assert.Equal("crack2", plate.sharedMaterials.Last().name);
        Assert.NotNull(GameObject.Find("fire1(Clone)") ?? GameObject.Find("fire1"));
        // Healing back above every threshold removes the fire within one frame.
        b.SetHpPercent(0.9f);
        Player.RunFrame();
        Assert.Null(GameObject.Find("fire1(Clone)") ?? GameObject.Find("fire1"));

        b.CreateDieBase("Assets/Prefabs/build/ruin.prefab");
        b.Dead();
        // Dead places exactly one ruin under the shared ruin root, raised to y 0.5 at the
        // building's x and z.
        Transform ruins = ObjectManager.Instance.GetRuinGameObject().transform;
        Assert.Equal(1, ruins.childCount);
        Assert.Equal(new Vector3(10, 0.5f, 10), ruins.GetChild(0).position);
        // The ruin's removal counts only unpaused frames: 400 paused frames leave it in place,
        // while 301 running frames remove it. The finally resets the static pause flag so that a
        // failed assert cannot leave later tests paused.
        FightTime.isPause = true;
        try { Player.RunFrames(400); } finally { FightTime.isPause = false; }
        Assert.Equal(1, ruins.childCount);
        Player.RunFrames(301);
        Assert.Equal(0, ruins.childCount);

        b.Destroy();
        Assert.Null(ObjectManager.Instance.GetObject(601));
    }

    [Fact]
    public void BuildingsAreBatchedAndSelectionTakesOneOutWithHighlightAndRings()
    {
        using var site = BootBattle(
            "Assets/Prefabs/others/AttackRangeInside.prefab", "{\"name\":\"AttackRangeInside\",\"components\":[\"MeshFilter\",\"MeshRenderer\",\"GOAnimCtrlScale\",\"GOAnimCtrlAlpha\"]}",
            "Assets/Prefabs/others/AttackRangeOutside.prefab", "{\"name\":\"AttackRangeOutside\",\"components\":[\"MeshFilter\",\"MeshRenderer\",\"GOAnimCtrlScale\",\"GOAnimCtrlAlpha\"]}",
            "Assets/Common/Animations/building/buildingSelect.controller", "null");
        Building a = NewBuilding(611, new Vector3(0, 0, 0));
        Building b = NewBuilding(612, new Vector3(5, 0, 0));
        Model(a).GetComponent<MeshFilter>().sharedMesh = Quad();
        Model(b).GetComponent<MeshFilter>().sharedMesh = Quad();
        a.Rotateto(Quaternion.identity);
        b.Rotateto(Quaternion.identity);
        // After one frame both quads are merged. Each model keeps layer 9, but its own renderer is
        // turned off.
        Player.RunFrame();
        Transform root = ioo.batchManager.transform.Find("BatchRoot");
        Mesh merged = root.GetChild(0).GetComponent<MeshFilter>().sharedMesh;
        Assert.Equal(8, merged.vertexCount);
        Assert.Equal(9, Model(a).layer);
        Assert.False(Model(a).GetComponent<MeshRenderer>().enabled);

        // Selecting takes a out of the batch, leaving b's 4 vertices, and a then renders itself in
        // an opaque non-white colour. The inner ring's scale is twice the inner radius: 2 gives 4.
        a.SetActiveState(true);
        a.SetAttackRange(2f, 5f);
        Player.RunFrames(30);
        Assert.Equal(4, merged.vertexCount);
        MeshRenderer r = Model(a).GetComponent<MeshRenderer>();
        Assert.True(r.enabled);
        Assert.NotEqual(Color.white, r.sharedMaterial.GetColor("_Color"));
        Assert.Equal(1f, r.sharedMaterial.GetColor("_Color").a);
        Transform inside = a.transform.Find("AttackRangeInside(Clone)") ?? a.transform.Find("AttackRangeInside");
        Assert.Equal(new Vector3(4, 4, 1), inside.localScale);

        // Deselecting rebatches a into a second child with a new mesh, so the two children total 8
        // vertices. The colour returns to white, and the ring ends up destroyed, inactive or
        // detached.
        a.SetActiveState(false);
        a.SetAttackRange(0f, 0f);
        Player.RunFrames(20);
        Assert.Equal(2, root.childCount);
        Assert.Equal(8, root.GetComponentsInChildren<MeshFilter>().Sum(f => f.sharedMesh.vertexCount));
        Assert.False(r.enabled);
        Assert.Equal(Color.white, r.sharedMaterial.GetColor("_Color"));
        Assert.NotSame(merged, root.GetChild(1).GetComponent<MeshFilter>().sharedMesh);
        Assert.True(inside == null || !inside.gameObject.activeInHierarchy || inside.parent != a.transform);

        b.Destroy();
        Player.RunFrames(2);
        Assert.Equal(4, root.GetComponentsInChildren<MeshFilter>().Sum(f => f.sharedMesh.vertexCount));
    }

    [Fact]
    public void BuildingWorkBarTipsHitEffectsFlowAndBase()
    {
        using var site = BootBattle("Assets/UI/tips/collect.prefab", "{\"name\":\"collect\",\"components\":[\"Text\"]}",
            "Assets/UI/blood/prefab/ProgBarAndText.prefab", "{\"name\":\"ProgBarAndText\",\"children\":[" +
            "{\"name\":\"ProgBar\",\"components\":[\"Image\"]},{\"name\":\"ProgTime\",\"components\":[\"Text\"]}]}");
        Building b = NewBuilding(621, new Vector3(0, 0, 0));
        GameObject canvas = new GameObject("Canvas");
        b.InitProcBar(canvas, Camera.main, null);
        // 15 of 60 gives a fill of 15 / 60 = 0.25, and the label shows the remaining 60 - 15 = 45.
        b.SetWorkingInfo(15f, 60f);
        Image bar = canvas.GetComponentsInChildren<Image>(true).Single(i => i.name == "ProgBar");
        Assert.Equal(0.25f, bar.fillAmount);
        Assert.Equal("45", canvas.GetComponentsInChildren<Text>(true).Single(t => t.name == "ProgTime").text);

        GameObject tips = b.AddBuildingTips("Assets/UI/tips/collect.prefab", canvas, Camera.main, null, "gua_hp", "collect", 0.5f);
        Assert.Same(canvas.transform, tips.transform.parent);
        Assert.Equal("gua_hp", tips.GetComponent<UIFollowTarget>().targetTran.name);
        // Hiding without a fade deactivates the tip at once. A faded show starting from alpha 0
        // reaches about 0.6 after 30 frames while the tip is still inactive, then reaches full
        // alpha with the tip active after 60 frames.
        b.SetBuildingTipsState("collect", false, false);
        Assert.False(tips.activeSelf);
        Text word = tips.GetComponent<Text>();
        word.color = new Color(1, 1, 1, 0);
        b.SetBuildingTipsState("collect", true, true);
        Player.RunFrames(30);
        Assert.False(tips.activeSelf);
        Assert.Equal(0.6f, word.color.a, 1);
        Player.RunFrames(30);
        Assert.True(tips.activeSelf);
        Assert.Equal(1f, word.color.a);
        // A tip destroyed part-way through its fade leaves no entry in the running tweens.
        b.SetBuildingTipsState("collect", true, true);
        Object.Destroy(tips);
        Player.RunFrames(2);
        // The running fades are kept in a private static dictionary on Util keyed by the tip
        // object, which is read here through reflection.
        var tweens = (System.Collections.IDictionary)typeof(Util).GetField("_alphaTweens", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
        Assert.False(tweens.Contains(tips));
        b.ClearTips("collect");
        Assert.Null(b.FindBuildingTips("collect"));

        GameObject model = Model(b);
        // The shake moves the model within one frame, and the model is back at exactly its origin
        // 20 frames later.
        b.HitShakeEffect(0.001f, 0.2f, 0.3f);
        Player.RunFrame();
        Assert.NotEqual(Vector3.zero, model.transform.position);
        Player.RunFrames(20);
        Assert.Equal(Vector3.zero, model.transform.position);
        // After 6 frames the model is squashed below 0.9 on y, and 70 frames later its scale is
        // back to exactly one.
        b.PlayHitScale(0.1f, 0.166f, 0.333f, 0.4f, 1.2f, 0.5f, 0.8f, 1.2f, 1.1f, 0.9f);
        Player.RunFrames(6);
        Assert.True(model.transform.localScale.y < 0.9f);
        Player.RunFrames(70);
        Assert.Equal(Vector3.one, model.transform.localScale);

        // Floating lifts the model above 0.3 within 36 frames, and switching it off snaps y back
        // to 0 without waiting for a frame.
        b.FlowBuilding(true);
        Player.RunFrames(36);
        Assert.True(model.transform.position.y > 0.3f);
        b.FlowBuilding(false);
        Assert.Equal(0f, model.transform.position.y);

        GameObject plate = model.transform.Find("b10101_base").gameObject;
        b.HideBase(true);
        Assert.False(plate.activeSelf);
        b.HideBase(false);
        Assert.True(plate.activeSelf);
    }

    [Fact]
    public void LinkBuildingIsBatchedWithoutBottomsBuildStagesProgressBarArrowsOrHeadBar()
    {
        using var site = BootBattle();
        var canvas = new GameObject("Canvas");
        var link = new GameObject("link_641").AddComponent<LinkBuilding>();
        link.SetObjectLayer(9);
        link.InitAssetPath(kBuild, 1, 2);
        link.InitBottoms(2, 2);
        link.InitBuildProcAssetPath("Assets/Prefabs/build/fence.prefab", "Assets/Prefabs/build/half.prefab");
        link.InitUI("Assets/UI/blood/prefab/HpBar.prefab", canvas, Camera.main, null);
        link.Init(641);
        link.InitProcBar(canvas, Camera.main, null);
        link.SetBottomArrow(true);
        link.SetFance(true);
        link.SetHalf(true);
        Model(link).GetComponent<MeshFilter>().sharedMesh = Quad();
        Player.RunFrame();

        // The link registers and batches like any building, but its hierarchy holds only the root,
        // the model, the plate and gua_hp, in that order. None of the bottom, arrow, fence, half
        // or bar calls adds objects, a HeadProcBar or a bottom width.
        Assert.Same(link, ObjectManager.Instance.GetObject(641));
        Assert.Equal(4, ioo.batchManager.transform.Find("BatchRoot").GetChild(0).GetComponent<MeshFilter>().sharedMesh.vertexCount);
        Assert.Equal(new[] { "link_641", Model(link).name, "b10101_base", "gua_hp" }, link.GetComponentsInChildren<Transform>(true).Select(t => t.name));
        Assert.Equal(0, canvas.transform.childCount);
        Assert.Null(link.GetComponent<HeadProcBar>());
        Assert.Equal(0f, link.GetBottomWidth());
    }

    [Fact]
    public void WallLinksBunkerFirePointsAndTheObjectRegistry()
    {
        using var site = BootBattle("Assets/Prefabs/build/wall_1.prefab", "{\"name\":\"wall_1\",\"components\":[\"MeshFilter\",\"MeshRenderer\"],\"children\":[" +
            "{\"name\":\"wall_1\"},{\"name\":\"link_a\",\"components\":[\"BoxCollider\"]},{\"name\":\"link_two_b\",\"active\":false}]}",
            "Assets/Prefabs/build/bunker.prefab", "{\"name\":\"bunker\",\"components\":[\"MeshFilter\",\"MeshRenderer\"],\"children\":[" +
            "{\"name\":\"gua_fire1\"},{\"name\":\"gua_fire2\"}]}");
        var wall = new GameObject("wall").AddComponent<WallBuilding>();
        wall.InitAssetPath("Assets/Prefabs/build/wall_1.prefab", 0, 0);
        wall.InitBottoms(2, 1);
        wall.Init(631);
        // Each active link adds 4 edge positions: only link_a counts at first, and the total
        // becomes 8 once link_two_b is on.
        Assert.Equal(4, wall.GetLinkEdgePos().Length);
        wall.SetLinkActive("link_two_b", true);
        Assert.Equal(8, wall.GetLinkEdgePos().Length);
        wall.InitLinkObstacle();
        Assert.Equal(2, wall.GetComponentsInChildren<NavMeshObstacle>().Length);
        wall.Rotateto(Quaternion.Euler(0, 90, 0));
        // The model and its first child are both named wall_1, and the parent check picks the
        // nested one. A 90 degree turn about Y swings its forward from +Z to +X.
        Transform inner = wall.GetComponentsInChildren<Transform>().Single(t => t.name == "wall_1" && t.parent.name != "wall");
        Assert.Equal(1f, inner.forward.x, 3);

        var bunker = new GameObject("bunker").AddComponent<Bunker>();
        bunker.InitAssetPath("Assets/Prefabs/build/bunker.prefab", 0, 0);
        bunker.Init(632);
        // With gua_fire2 at x 3, a target at x 10 is 7 away from it and 10 away from gua_fire1 at
        // the origin, so gua_fire2 is picked. At x -10 the distances are 13 and 10, so gua_fire1
        // is picked.
        bunker.GetComponentsInChildren<Transform>().Single(t => t.name == "gua_fire2").localPosition = new Vector3(3, 0, 0);
        bunker.SetTargetPosition(new Vector3(10, 0, 0));
        Assert.Equal("gua_fire2", bunker.FireTransform.name);
        bunker.SetTargetPosition(new Vector3(-10, 0, 0));
        Assert.Equal("gua_fire1", bunker.FireTransform.name);

        // Moving the bunker far away leaves only the wall in the wall's selection list.
        bunker.transform.position = new Vector3(100, 0, 100);
        Assert.Equal(new[] { 631 }, wall.GetSelectObjectList().Select(o => o.GetId()));
        wall.Hide(true);
        Assert.Same(wall, ObjectManager.Instance.GetObject(631));
        // Clear empties the registry, and after one frame both objects are destroyed, which
        // Unity's equality operator then reports as null.
        ObjectManager.Instance.Clear();
        Player.RunFrame();
        Assert.Empty(ObjectManager.Instance.GetObjectList());
        Assert.True(wall == null && bunker == null);
    }
}
