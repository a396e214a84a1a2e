using Assets.Code.Scripts.Effect;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UiEffectTests
{
    static GameObject EffectAsset()
    {
        var asset = Prefab.Parse("{\"name\":\"e_ui_star\",\"children\":[{\"name\":\"glow\",\"components\":[\"MeshRenderer\"]}]}");
        var mat = new Material(Shader.Find("Particles/Additive"));
        mat.SetColor("_TintColor", new Color(1, 1, 1, 0.8f));
        asset.GetComponentInChildren<MeshRenderer>().sharedMaterial = mat;
        return asset;
    }

    [Fact]
    public void EffectCreatorSpreadsCopiesSortsAboveCanvasAndFadesIn()
    {
        Game.Boot();
        var canvas = UiBuilder.Canvas();
        canvas.sortingOrder = 5;
        var holder = UiBuilder.Rect("fx", canvas.transform, new Vector2(10, 10), active: false);
        var creator = holder.gameObject.AddComponent<UIEffectCreator>();
        creator.effectAsset = EffectAsset();
        creator.count = 4;
        creator.fadeIn = true;
        creator.showCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        holder.gameObject.SetActive(true);
        Player.RunFrame();

        GameObject[] copies = creator.GetEffectGameObjects();
        Assert.Equal(4, copies.Length);
        Assert.Equal(90f, copies[0].transform.localEulerAngles.z, 2);
        Assert.Equal(270f, copies[2].transform.localEulerAngles.z, 2);
        Assert.All(copies, c => Assert.Equal(6, c.GetComponentInChildren<MeshRenderer>().sortingOrder));
        Player.RunFrames(30);
        Assert.Equal(0.4f, copies[1].GetComponentInChildren<MeshRenderer>().material.GetColor("_TintColor").a, 2);
        Assert.Equal(0.8f, creator.effectAsset.GetComponentInChildren<MeshRenderer>().sharedMaterial.GetColor("_TintColor").a, 3);

        // Made later by hand and below the canvas.
        var below = UiBuilder.Rect("fx2", canvas.transform, new Vector2(10, 10)).gameObject.AddComponent<UIEffectCreator>();
        below.awakeInit = false;
        below.effectAsset = EffectAsset();
        below.isBelow = true; below.sortOrderDiff = 2;
        below.InitEffectAsset();
        Assert.Equal(3, below.GetEffectGameObject().GetComponentInChildren<MeshRenderer>().sortingOrder);
    }

    [Fact]
    public void EffectLayerSortsOverParentCanvas()
    {
        Game.Boot();
        var root = UiBuilder.Canvas("panel");
        root.sortingOrder = 10;
        var fx = UiBuilder.Rect("fx", root.transform, new Vector2(10, 10)).gameObject;
        fx.AddComponent<Canvas>().sortingOrder = 2;
        fx.AddComponent<UIEffectLayerUpdate>().isUpdate = true;
        Player.RunFrame();
        Assert.Equal(12, fx.GetComponent<Canvas>().sortingOrder);
        Assert.True(fx.GetComponent<Canvas>().overrideSorting);
    }

    [Fact]
    public void EffectScaleTakesDesignScaleOfNearestScaleParent()
    {
        Game.Boot();
        var top = new GameObject("panel");
        top.SetActive(false);
        var sp = top.AddComponent(Prefab.FindType("UIEffectScaleParent"));
        UiBuilder.Set(sp, "_scaleType", "Design");
        UiBuilder.Set(sp, "designScale", new Vector3(0.5f, 0.5f, 1f));
        var mid = new GameObject("slot").transform; mid.SetParent(top.transform);
        var fx = new GameObject("fx").transform; fx.SetParent(mid); fx.localScale = new Vector3(2, 2, 1);
        var glow = new GameObject("glow").transform; glow.SetParent(fx); glow.localScale = new Vector3(4, 4, 1);
        var s = fx.gameObject.AddComponent(Prefab.FindType("UIEffectScale"));
        UiBuilder.Set(s, "childHasScale", true);
        top.SetActive(true);
        Player.RunFrame();
        Assert.Equal(new Vector3(1, 1, 1), fx.localScale);
        Assert.Equal(new Vector3(2, 2, 1), glow.localScale);
    }

    [Fact]
    public void CarouselItemsReportIndexSelectionAndDepth()
    {
        Game.Boot();
        var view = new GameObject("carousel").transform;
        for (int i = 0; i < 5; i++) new GameObject("item" + i).transform.SetParent(view);
        var item = view.GetChild(0).gameObject.AddComponent<EnhanceItemSoldier>();
        object[] lastIndex = null, lastSelect = null;
        item.OnIndexChange = a => lastIndex = a;
        item.OnSelectState = a => lastSelect = a;
        item.SetIndex(3);
        item.SetSelectState(true);
        Assert.Equal(new object[] { item.gameObject, 3 }, lastIndex);
        Assert.Equal(new object[] { item.gameObject, true }, lastSelect);
        Assert.Equal(3, item.index);

        item.UpdateScrollViewItem(new Vector3(120, 0, 0), 0.8f, 0.5f, 1, 5);
        Assert.Equal(2, item.transform.GetSiblingIndex());
        Assert.Equal(new Vector3(120, 0, 0), item.transform.localPosition);

        item.SetAlpha(0.3f);
        item.SetAlpha(0.6f);
        Assert.Single(item.GetComponents<CanvasGroup>());
        Assert.Equal(0.6f, item.GetComponent<CanvasGroup>().alpha);
    }

    [Fact]
    public void StoryMaskDissolvesInAndOut()
    {
        Game.Boot();
        var canvas = UiBuilder.Canvas();
        var go = UiBuilder.Rect("story_mask", canvas.transform, new Vector2(1280, 720), active: false).gameObject;
        var img = go.AddComponent<Image>();
        var mat = new Material(Shader.Find("UI/Dissolution"));
        mat.SetFloat("_DissolutionPower", 0f);
        img.material = mat;
        var mask = go.AddComponent<StoryMaskControllor>();
        UiBuilder.Set(mask, "_img", img);
        go.SetActive(true);
        Assert.Equal(-0.1f, mat.GetFloat("_DissolutionPower"), 3);

        int done = 0;
        mask.Play(true, 1.1f, a => done++);
        Player.RunFrames(30);
        Assert.Equal(0.4f, mat.GetFloat("_DissolutionPower"), 2);
        Player.RunFrames(37);
        Assert.Equal(1, done);
        Assert.Equal(1f, mat.GetFloat("_DissolutionPower"));
        Assert.True(go.activeSelf);

        mask.Play(false, 0.55f, a => done++);
        Player.RunFrames(15);
        Assert.Equal(0.5f, mat.GetFloat("_DissolutionPower"), 2);
        Player.RunFrames(20);
        Assert.Equal(2, done);
        Assert.False(go.activeSelf);
    }

    [Fact]
    public void PostBackHintMovesWaitsAndLoopsBack()
    {
        Game.Boot();
        var canvas = UiBuilder.Canvas();
        var hint = UiBuilder.Rect("hint", canvas.transform, new Vector2(50, 50));
        var before = UiBuilder.Rect("hand", hint, new Vector2(50, 50)).gameObject;
        var after = UiBuilder.Rect("hand_press", hint, new Vector2(50, 50)).gameObject;
        var fx = hint.gameObject.AddComponent<PostBackEffect>();
        fx.TweenToScreenPoint(new Vector3(840, 360, 0), 0.5f, 0.25f, "hand", "hand_press");
        Player.RunFrames(15);
        Assert.Equal(740f, hint.position.x, 2);
        Assert.True(before.activeSelf && !after.activeSelf);
        Player.RunFrames(16);
        Assert.Equal(840f, hint.position.x, 2);
        Assert.True(after.activeSelf && !before.activeSelf);
        Player.RunFrames(16);
        Assert.True(before.activeSelf && !after.activeSelf);
        Assert.InRange(hint.position.x, 640f, 660f);
        Player.RunFrames(30);
        Assert.Equal(840f, hint.position.x, 2);
        Assert.Single(hint.GetComponents<TweenPos>());
    }
}
