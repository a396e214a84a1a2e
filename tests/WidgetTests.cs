/*
 * Checks UI components one behaviour at a time: each test boots the game, builds a scene with
 * UiBuilder or plain GameObjects, advances Player frames, and then reads positions, colours and
 * callback counts. The durations assume frames of 1/60 second, so a 0.5 s timer is due on frame
 * 30. Clicks go either through UiBuilder.Click with the EventSystem from UiBuilder.Events, or
 * through touches fed into Input. Components are often added while their object is inactive, so
 * their setup runs on activation after the test has set their fields.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

public class WidgetTests
{
    [Fact]
    public void TimerFiresEachFrameOnceDueUntilReset()
    {
        Game.Boot();
        var timer = new GameObject("timer").AddComponent<UITimer>();
        timer.time = 0.5f;
        int fired = 0;
        timer.onTimer = a => fired++;
        // 0.5 s is 30 frames, so nothing fires in the first 29; frames 30, 31 and 32 then each
        // fire once, because a due timer keeps firing every frame.
        Player.RunFrames(29);
        Assert.Equal(0, fired);
        Player.RunFrames(3);
        Assert.Equal(3, fired);
        timer.ResetTimer();
        Player.RunFrames(10);
        Assert.Equal(3, fired);
    }

    [Fact]
    public void FadeDrivesGroupAlphaOfGraphicsBelow()
    {
        Game.Boot();
        var canvas = UiBuilder.Canvas();
        var panel = UiBuilder.Rect("panel", canvas.transform, new Vector2(100, 100));
        var img = UiBuilder.Rect("icon", panel, new Vector2(50, 50)).gameObject.AddComponent<Image>();
        img.color = new Color(1, 0, 0, 0.5f);
        var fade = panel.gameObject.AddComponent<UIFade>();
        fade.from = 0; fade.to = 1; fade.duration = 1;
        int started = 0, finished = 0;
        fade.started = () => started++;
        fade.finished = () => finished++;
        // Starting applies the from value at once: the image's own alpha of 0.5 times a group
        // alpha of 0 shows as 0.
        fade.StartFade(true);
        Assert.Equal(0f, img.color.a, 3);
        Player.RunFrames(30);
        // Halfway through the one-second fade the group alpha is 0.5, and the image shows its own
        // 0.5 times that, which is 0.25.
        Assert.Equal(0.5f, panel.GetComponent<UIAlpha>().alpha, 2);
        Assert.Equal(0.25f, img.color.a, 2);
        // 61 frames in all pass the end of the fade, and started and finished have each run
        // exactly once.
        Player.RunFrames(31);
        Assert.Equal(1, started);
        Assert.Equal(1, finished);
        Assert.Equal(0.5f, img.color.a, 3);

        // Locked, the group keeps showing what it showed; unlocking shows the last value.
        var alpha = panel.GetComponent<UIAlpha>();
        alpha.LockAlpha(true);
        fade.SetAlpha(0.2f);
        Assert.Equal(0.5f, img.color.a, 3);
        alpha.LockAlpha(false);
        // Unlocking applies the 0.2 that was set while locked: 0.5 times 0.2 is 0.1.
        Assert.Equal(0.1f, img.color.a, 3);

        // Without a start value a fade only finishes, and adds no UIAlpha.
        var plain = new GameObject("f").AddComponent<UIFade>();
        plain.duration = 0.1f;
        plain.StartFade(true);
        // 0.1 s is six frames; the seventh makes sure the fade has ended.
        Player.RunFrames(7);
        Assert.Null(plain.GetComponent<UIAlpha>());
    }

    [Fact]
    public void SmoothProgressShiftsBarAndAnimatesToTarget()
    {
        Game.Boot();
        var canvas = UiBuilder.Canvas();
        // Created inactive so the component first runs on activation, after its fill and amount
        // are set.
        var back = UiBuilder.Rect("bar", canvas.transform, new Vector2(200, 20), active: false);
        var fill = UiBuilder.Rect("fill", back, new Vector2(200, 20));
        var p = back.gameObject.AddComponent<UISmoothProgress>();
        p._progress = fill;
        p.fillAmount = 0.25f;
        back.gameObject.SetActive(true);
        Player.RunFrame();
        // The fill is moved left by the empty share of the bar: (1 - 0.25) times 200 is 150.
        Assert.Equal(-150f, fill.localPosition.x, 3);

        p.SetAnimationMove(0.5f);
        Player.RunFrames(5);
        // The animation has moved 0.1 towards 0.5 in five frames, and it has reached the target by
        // the 25th.
        Assert.Equal(0.35f, p.fillAmount, 3);
        Player.RunFrames(20);
        Assert.Equal(0.5f, p.fillAmount, 3);
        Assert.Equal(-100f, fill.localPosition.x, 3);

        p._isNegative = true;
        Player.RunFrame();
        // A negative bar shifts the other way: the same 0.5 puts the fill at +100.
        Assert.Equal(100f, fill.localPosition.x, 3);
    }

    [Fact]
    public void ToggleGroupSwitchesSpriteAndTextStatesOnClicks()
    {
        Game.Boot();
        var es = UiBuilder.Events();
        var canvas = UiBuilder.Canvas();
        var group = UiBuilder.Rect("tabs", canvas.transform, new Vector2(400, 100));
        var on = UiBuilder.Sprite("on"); var off = UiBuilder.Sprite("off");
        var images = new List<Image>(); var texts = new List<Text>();
        for (int i = 0; i < 2; i++)
        {
            var tab = UiBuilder.Rect("tab" + i, group, new Vector2(100, 100), new Vector3(-100 + 200 * i, 0, 0));
            var toggle = tab.gameObject.AddComponent<Toggle>();
            if (i == 0) toggle.isOn = true;
            var bg = UiBuilder.Rect("bg", tab, new Vector2(100, 100)).gameObject;
            var img = bg.AddComponent<Image>();
            var sc = bg.AddComponent<UISpriteChange>();
            sc.spriteNormal = off; sc.spriteHighLighted = on;
            images.Add(img);
            var label = UiBuilder.Rect("label", tab, new Vector2(80, 30)).gameObject;
            var text = label.AddComponent<Text>();
            text.raycastTarget = false;
            var tc = label.AddComponent<UITextColorChange>();
            UiBuilder.Set(tc, "_text", text);
            UiBuilder.Set(tc, "_textFontSize", text);
            tc.textHighLighted = Color.yellow; tc.textNormal = Color.grey;
            tc.textFontSizeHighLighted = 30;
            texts.Add(text);
        }
        group.gameObject.AddComponent<UIToggleGroupManager>();
        Player.RunFrame();

        // At start the first toggle shows its look; the second is untouched until it changes.
        Assert.Equal(on, images[0].sprite);
        Assert.Equal(Color.yellow, texts[0].color);
        Assert.Equal(30, texts[0].fontSize);
        Assert.Null(images[1].sprite);

        // A tap through the Input stand-in reaches the toggle.
        Input.BeginTouch(0, new Vector2(740, 360));
        Player.RunFrame();
        Input.EndTouch(0);
        Player.RunFrame();
        Assert.Equal(on, images[1].sprite);
        Assert.Equal(Color.yellow, texts[1].color);
        // A second click on the now selected tab turns it off again: it goes back to the normal
        // sprite, grey text and a font size of 26.
        UiBuilder.Click(es, new Vector2(740, 360));
        Assert.Equal(off, images[1].sprite);
        Assert.Equal(Color.grey, texts[1].color);
        Assert.Equal(26, texts[1].fontSize);
        Assert.Single(group.GetChild(0).GetComponents<UIToggleManager>());
    }

    [Fact]
    public void ButtonUnderNestedCanvasOfCameraCanvasIsClicked()
    {
        Game.Boot();
        var es = UiBuilder.Events();
        var camGo = new GameObject("UICamera") { tag = "UICamera" };
        var cam = camGo.AddComponent<Camera>();
        cam.orthographic = true; cam.orthographicSize = 360;
        // With the camera far from the origin, a hit is found only if screen points are mapped
        // through the canvas camera.
        camGo.transform.position = new Vector3(2000, 0, -100);
        var canvas = UiBuilder.Canvas("main_canvas", cam);
        // A panel with a canvas of its own, as UIEffectLayerUpdate sorts above the parent canvas.
        var panel = UiBuilder.Rect("panel", canvas.transform, new Vector2(400, 400));
        panel.gameObject.AddComponent<Canvas>().overrideSorting = true;
        var button = UiBuilder.Rect("button", panel, new Vector2(100, 100), new Vector3(200, 0, 0)).gameObject;
        button.AddComponent<Image>();
        var counter = button.AddComponent<ClickCounter>();
        // The point 840,360 is 200 pixels right of centre, over the button; the centre point lies
        // outside the button, so the count stays at 1.
        UiBuilder.Click(es, new Vector2(840, 360));
        Assert.Equal(1, counter.clicks);
        UiBuilder.Click(es, new Vector2(640, 360));
        Assert.Equal(1, counter.clicks);
    }

    [Fact]
    public void FollowUiTracksTargetWithOffset()
    {
        Game.Boot();
        var canvas = UiBuilder.Canvas();
        var target = UiBuilder.Rect("target", canvas.transform, new Vector2(10, 10), new Vector3(100, 50, 0));
        var panel = UiBuilder.Rect("panel", canvas.transform, new Vector2(10, 10));
        panel.localScale = new Vector3(2, 2, 1);
        var tip = UiBuilder.Rect("tip", panel, new Vector2(10, 10));
        var follow = tip.gameObject.AddComponent<UIFollowUI>();
        follow.SetFollowUi(target);
        // The offset counts in the panel's scale of 2, so 5 becomes 10 in world space.
        follow.SetOffset(new Vector2(5, 0));
        Player.RunFrame();
        Assert.Equal(target.position + new Vector3(10, 0, 0), tip.position);
        target.localPosition = new Vector3(-40, 0, 0);
        Player.RunFrame();
        Assert.Equal(target.position + new Vector3(10, 0, 0), tip.position);
    }

    [Fact]
    public void GeometryGraphicStretchesLineBetweenEnds()
    {
        Game.Boot();
        var camGo = new GameObject("UICamera") { tag = "UICamera" };
        var cam = camGo.AddComponent<Camera>();
        cam.orthographic = true; cam.orthographicSize = 360;
        camGo.transform.position = new Vector3(0, 0, -100);
        var canvas = UiBuilder.Canvas("main_canvas", cam);
        // The canvas is switched off while the scaler is added and set, then on again, so the
        // scaler starts with these values.
        canvas.gameObject.SetActive(false);
        var scaler = canvas.gameObject.AddComponent<CanvasScaler>();
        scaler.referenceResolution = new Vector2(640, 360);
        scaler.matchWidthOrHeight = 0.5f;
        canvas.gameObject.SetActive(true);
        var a = UiBuilder.Rect("a", canvas.transform, new Vector2(10, 10), new Vector3(0, 0, 0));
        var b = UiBuilder.Rect("b", canvas.transform, new Vector2(10, 10), new Vector3(300, 400, 0));
        var line = UiBuilder.Rect("line", canvas.transform, new Vector2(1, 20)).gameObject.AddComponent<UIGeometryGraphic>();
        line.SrcTran = a; line.DestTran = b;
        Player.RunFrame();
        // The canvas is scaled to the screen at twice the reference resolution: the ends are 1000 screen
        // pixels apart, 500 canvas units.
        Assert.Equal(500f, line.transform.localScale.x, 2);
        // The line is turned towards b: the direction (300, 400) is about 53.13 degrees from the x
        // axis.
        Assert.Equal(53.13f, line.transform.localEulerAngles.z, 1);
    }

    [Fact]
    public void LayoutEntryAnimationSpreadsThenSettlesAndReplaysOnEnable()
    {
        Game.Boot();
        var canvas = UiBuilder.Canvas();
        var list = UiBuilder.Rect("list", canvas.transform, new Vector2(200, 600));
        for (int i = 0; i < 3; i++) UiBuilder.Rect("item" + i, list, new Vector2(200, 100));
        var v = list.gameObject.AddComponent<VerticalLayoutGroup>();
        v.spacing = 10; v.padding.top = 5;
        var anim = list.gameObject.AddComponent<UIEnterLayoutAnim>();
        // On the first frame the spacing is widened far beyond 10, which throws the items far down
        // the list.
        Player.RunFrame();
        Assert.True(v.spacing > 700f);
        Assert.True(list.GetChild(1).localPosition.y < -800f);
        Player.RunFrames(40);
        // Once the animation is over, the spacing and the top padding are back to the values set
        // before it ran.
        Assert.Equal(10f, v.spacing);
        Assert.Equal(5, v.padding.top);
        // Item 1 sits below item 0 (100 high) and the spacing: top 300 - 5 - 110 - 50.
        Assert.Equal(135f, list.GetChild(1).localPosition.y, 3);

        list.gameObject.SetActive(false);
        list.gameObject.SetActive(true);
        Player.RunFrame();
        // Disabling and re-enabling the list starts the spread again.
        Assert.True(v.spacing > 700f);
    }

    [Fact]
    public void InjuredFadeLerpsColourAndFinishes()
    {
        Game.Boot();
        var canvas = UiBuilder.Canvas();
        var img = UiBuilder.Rect("blood", canvas.transform, new Vector2(10, 10)).gameObject.AddComponent<Image>();
        var fx = img.gameObject.AddComponent<UIInjuredFade>();
        fx.targetImage = img;
        fx.fromColor = Color.red; fx.toColor = new Color(1, 0, 0, 0); fx.duation = 0.5f;
        int done = 0;
        fx.finished = () => done++;
        fx.StartPlayEffect();
        // duation 0.5 is 30 frames; after 15 of them the colour is halfway from red to transparent
        // red.
        Player.RunFrames(15);
        Assert.Equal(0.5f, img.color.a, 2);
        Assert.True(fx.IsPlayEffect());
        // 31 frames in all end the effect: finished runs once and the colour stays at the end
        // value.
        Player.RunFrames(16);
        Assert.Equal(1, done);
        Assert.False(fx.IsPlayEffect());
        Assert.Equal(0f, img.color.a, 3);
    }

    [Fact]
    public void ParticlePositionsSpreadOnlyOnLargerNarrowerScreens()
    {
        Game.Boot();
        try
        {
            // Builds the effect inactive and adds the component found by name, then activates it
            // so it repositions the child on the next frame.
            Vector3 Place(int w, int h)
            {
                Screen.width = w; Screen.height = h;
                var root = new GameObject("fx");
                root.SetActive(false);
                var ps = new GameObject("spark");
                ps.transform.SetParent(root.transform);
                ps.transform.localPosition = new Vector3(100, 50, 3);
                ps.AddComponent<ParticleSystem>();
                root.AddComponent(Prefab.FindType("UIParticlePosition"));
                root.SetActive(true);
                Player.RunFrame();
                return ps.transform.localPosition;
            }
            // On 2560 by 1600 the position is scaled by the square roots of 2560/1280 and
            // 1600/720; z is left alone.
            Vector3 p = Place(2560, 1600);
            Assert.Equal(100f * Mathf.Sqrt(2f), p.x, 2);
            Assert.Equal(50f * Mathf.Sqrt(1600f / 720f), p.y, 2);
            Assert.Equal(3f, p.z);
            // A wider 2560 by 1080 screen and a smaller 1024 by 768 one both leave the position
            // unchanged.
            Assert.Equal(new Vector3(100, 50, 3), Place(2560, 1080));
            Assert.Equal(new Vector3(100, 50, 3), Place(1024, 768));
        }
        finally { Screen.width = 1280; Screen.height = 720; }
    }

    [Fact]
    public void VideoEventReportsEndOfClip()
    {
        Game.Boot();
        var go = new GameObject("video");
        // UIVideoEvent requires a VideoPlayer: AddComponent adds it first, as Unity does.
        var ev = go.AddComponent<UIVideoEvent>();
        var vp = go.GetComponent<VideoPlayer>();
        // A 0.5 s clip ends on frame 30: there is no end after 29 frames and exactly one after 31.
        vp.clip = new VideoClip { length = 0.5 };
        int ends = 0;
        ev.onEndReached = a => ends++;
        Player.RunFrames(29);
        Assert.Equal(0, ends);
        Player.RunFrames(2);
        Assert.Equal(1, ends);
        Assert.False(vp.isPlaying);
        vp.isLooping = true;
        vp.Play();
        // While looping, the clip ends again about every 30 frames, giving two more ends in 61.
        Player.RunFrames(61);
        Assert.Equal(3, ends);
    }
}
