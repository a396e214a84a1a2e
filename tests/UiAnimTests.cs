using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UiAnimTests
{
    [Fact]
    public void ScaleFadeRevealsChildrenOneAfterAnother()
    {
        Game.Boot();
        var canvas = UiBuilder.Canvas();
        var panel = UiBuilder.Rect("rewards", canvas.transform, new Vector2(300, 100));
        var images = new List<Image>();
        foreach (var n in new[] { "item0", "item1", "item_title", "item2" })
        {
            var go = UiBuilder.Rect(n, panel, new Vector2(100, 100)).gameObject;
            images.Add(go.AddComponent<Image>());
            go.AddComponent<UIFade>();
            go.AddComponent<Animator>();
        }
        var mgr = panel.gameObject.AddComponent<UIScaleFadeManager>();
        mgr.childName = "item"; mgr.filterChildName = "title";
        mgr.animateName = "show"; mgr.animateTag = 2;
        mgr.endAnimateName = "close"; mgr.endAnimateTag = 1;
        var once = new List<int>();
        int finished = 0;
        mgr.onceFinished = a => once.Add((int)a[0]);
        mgr.finished = a => finished++;
        mgr.StartAnimate();
        Assert.Equal(new[] { 0.5f, 0f, 1f, 0f }, images.ConvertAll(i => i.color.a));
        Assert.Equal(2, images[0].GetComponent<Animator>().GetInteger("show"));

        Player.RunFrames(13);
        Assert.Equal(new[] { 0 }, once);
        Assert.Equal(1f, images[0].color.a);
        Assert.Equal(0.5f, images[1].color.a);
        Assert.Equal(1, images[0].GetComponent<Animator>().GetInteger("close"));
        Player.RunFrames(26);
        Assert.Equal(new[] { 0, 1, 2 }, once);
        Assert.Equal(1, finished);
        Assert.Equal(0, images[2].GetComponent<Animator>().GetInteger("show"));

        // Setting isReStart plays the sequence again from the first child.
        mgr.isReStart = true;
        Player.RunFrame();
        Assert.Equal(0.5f, images[0].color.a);
        Assert.Equal(0f, images[3].color.a);
    }

    [Fact]
    public void SpineControllerShowsLinkedAnimatorsOnEventsAndReportsCompletion()
    {
        Game.Boot();
        var fx = Object.Instantiate(UiBuilder.BundlePrefab("fx", "{\"name\":\"fx_slash\",\"components\":[\"Animator\"],\"clips\":[{\"name\":\"idle\"},{\"name\":\"boom\"}]}"));
        var go = new GameObject("hero_spine");
        go.SetActive(false);
        fx.transform.SetParent(go.transform);
        var sg = go.AddComponent<SkeletonGraphic>();
        var attack = new Spine.Animation("attack", 1f);
        attack.Events.Add(new Spine.Event(0.5f, new Spine.EventData("hit")));
        sg.SkeletonData.Animations.Add(attack);
        var ctrl = go.AddComponent<UISpineControler>();
        ctrl.skeletonAnims.Add(new SkeletonAnim { skeAnimName = "hit", animatorList = new List<AnimatorEntity> { new AnimatorEntity { animator = fx.GetComponent<Animator>(), state = "idle" } } });
        go.SetActive(true);
        Assert.False(fx.activeSelf);

        var done = new List<string>();
        ctrl.SetSpineAnimatorState("boom");
        ctrl.RunAnimation("attack", false, a => done.Add("first " + a[0] + "," + a[1]));
        Player.RunFrames(29);
        Assert.False(fx.activeSelf);
        Player.RunFrames(2);
        Assert.True(fx.activeSelf);
        Assert.True(fx.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("boom"));
        Player.RunFrames(30);
        Assert.Equal(new[] { "first 0,1" }, done);

        // A new run replaces the completion callback; at twice the speed a loop takes half a second.
        ctrl.SetTimeScale(2f);
        ctrl.RunAnimation("attack", true, a => done.Add("loop " + a[1]));
        Player.RunFrames(61);
        Assert.Equal(new[] { "first 0,1", "loop 1", "loop 2" }, done);

        ctrl.ChangeMaterial("");
        Assert.Equal(Graphic.defaultGraphicMaterial, sg.material);
        Object.DestroyImmediate(ctrl);
        Player.RunFrames(30);
        Assert.Equal(3, done.Count);
    }

    [Fact]
    public void ClonedSpineControllerDrivesItsOwnAnimators()
    {
        Game.Boot();
        var go = new GameObject("hero_spine");
        go.SetActive(false);
        // UISpineControler requires a SkeletonGraphic: AddComponent adds it first, as Unity does.
        var ctrl = go.AddComponent<UISpineControler>();
        var fx = Object.Instantiate(UiBuilder.BundlePrefab("fx", "{\"name\":\"fx_slash\",\"components\":[\"Animator\"],\"clips\":[{\"name\":\"idle\"},{\"name\":\"boom\"}]}"));
        fx.transform.SetParent(go.transform);
        ctrl.skeletonAnims.Add(new SkeletonAnim { skeAnimName = "hit", animatorList = new List<AnimatorEntity> { new AnimatorEntity { animator = fx.GetComponent<Animator>(), state = "idle" } } });
        var helper = go.AddComponent<UiHelper>();
        helper._guideGoList = new[] { fx };

        var copy = Object.Instantiate(ctrl);
        var own = copy.transform.GetChild(0).gameObject;
        Assert.Same(own, copy.GetComponent<UiHelper>()._guideGoList[0]);
        Assert.Same(fx, helper._guideGoList[0]);
        // The copy's skeleton, as its skeleton data asset gives it.
        var attack = new Spine.Animation("attack", 1f);
        attack.Events.Add(new Spine.Event(0.5f, new Spine.EventData("hit")));
        copy.GetComponent<SkeletonGraphic>().SkeletonData.Animations.Add(attack);
        copy.gameObject.SetActive(true);
        Assert.False(own.activeSelf);
        copy.SetSpineAnimatorState("boom");
        copy.RunAnimation("attack", false, null);
        Player.RunFrames(31);
        Assert.True(own.activeSelf);
        Assert.True(own.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("boom"));
        Assert.Equal("idle", ctrl.skeletonAnims[0].animatorList[0].state);
        Assert.True(fx.activeSelf);
    }

    [Fact]
    public void AlphaFadeBlinksMeshBetweenItsAlphasOnTheBattleClock()
    {
        Game.Boot();
        var go = new GameObject("select_ring");
        go.SetActive(false);
        var mr = go.AddComponent<MeshRenderer>();
        mr.sharedMaterial = new Material(Shader.Find("Unlit/Transparent")) { color = new Color(1, 0.5f, 0, 1) };
        var fade = go.AddComponent<ImageAlphaFade>();
        fade.meshRender = mr;
        fade.MinAlpha = 0.2f; fade.OneTime = 0.5f;
        go.SetActive(true);
        Player.RunFrames(15);
        Assert.Equal(new Color(1, 0.5f, 0, 0.6f), mr.material.color);
        Player.RunFrames(30);
        Assert.Equal(0.6f, mr.material.color.a, 3);
        Player.RunFrames(10);
        Assert.True(mr.material.color.a < 0.4f);
        try
        {
            FightTime.isPause = true;
            float a = mr.material.color.a;
            Player.RunFrames(10);
            Assert.Equal(a, mr.material.color.a);
        }
        finally { FightTime.isPause = false; }
        Assert.Same(fade, ImageAlphaFade.Get(go));
        Assert.Null(ImageAlphaFade.Get(new GameObject("no_mesh")));
    }
}

public class ProgressTipsTests
{
    [Fact]
    public void ProgressTipsFollowAnObjectAndCountDown()
    {
        using (var site = new UpdateSite())
        {
            site.AddBundle("assets/ui/blood/prefab/progbarandtext.assetbundle", "assets/ui/blood/prefab/progbarandtext.prefab",
                "{\"name\":\"ProgBarAndText\",\"components\":[\"UnityEngine.RectTransform\"],\"children\":[{\"name\":\"ProgTime\",\"components\":[\"UnityEngine.UI.Text\"]},{\"name\":\"ProgBar\",\"components\":[\"UnityEngine.UI.Image\"]}]}");
            site.Build();
            site.Boot();
            UpdateSite.RunToResources();
            var cam = new GameObject("battle_camera").AddComponent<Camera>();
            var barracks = new GameObject("barracks");
            barracks.transform.position = new Vector3(0, 0, 10);
            var top = new GameObject("gua_top").transform;
            top.SetParent(barracks.transform, false);
            top.localPosition = new Vector3(0, 1, 0);
            var tips = barracks.AddComponent<ObjectProgressTips>();
            tips.Init();
            var canvas = UiBuilder.Canvas("tips_canvas");
            tips.SetCanvasAndCamera(canvas.gameObject, cam, null);
            tips.SetTargetTransform(barracks.transform, "gua_top");
            tips.SetWorkingInfo(3725.4f, 7200f);
            Player.RunFrame();

            Transform bar = canvas.transform.GetChild(0);
            Assert.Equal("01:02:06", bar.GetComponentInChildren<Text>().text);
            Assert.Equal((7200f - 3725.4f) / 7200f, bar.GetComponentInChildren<Image>().fillAmount, 4);
            Vector3 expected = cam.WorldToScreenPoint(top.position) + new Vector3(0, 30, 0);
            Assert.Equal(expected.x, bar.position.x, 2);
            Assert.Equal(expected.y, bar.position.y, 2);
            Assert.Equal(new Vector3(1.5f, 1.5f, 1.5f), bar.localScale);
            tips.SetShow(false);
            Assert.False(bar.gameObject.activeSelf);
        }
    }
}
