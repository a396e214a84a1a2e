/*
 * Builds effect and prop components on bare objects, runs frames, and checks the positions,
 * meshes, materials, animator states and lifetimes they produce. Made adds a component to an
 * inactive object, sets its fields, and then activates it, so the component wakes with those
 * values as it would from a scene. EffectArt.Set writes fields by name, and EffectArt.Find lists
 * live components of a type, which is how the tests find the clones that components spawn. Timings
 * assume 60 frames a second, so 30 frames is half a second.
 */
using System.Collections.Generic;
using System.Linq;
using Lannotro.Q5.Base;
using UnityEngine;
using Xunit;

public class EffectPropTests
{
    /// <summary>A component whose fields are set before it wakes, as a scene's or prefab's values are.</summary>
    static T Made<T>(string name, System.Action<T> values, params System.Type[] others) where T : Component
    {
        var go = new GameObject(name);
        // The object stays inactive while the other components and T are added and values runs.
        // Only SetActive(true) wakes T, with the fields already set.
        go.SetActive(false);
        foreach (var t in others) go.AddComponent(t);
        var c = go.AddComponent<T>();
        values(c);
        go.SetActive(true);
        return c;
    }

    [Fact]
    public void AimArrowLaysItsPiecesAlongTheArcWithTheHeadAtTheEndAndBuildsItsMesh()
    {
        Game.Boot();
        var piece = new GameObject("piece");
        var arrows = Made<ArrowManager>("aim", a => { a.arrowObj = new GameObject("head"); a.entityObj = piece; a.entityMat = new Material(Shader.Find("Unlit")); });
        // A path from the origin to (10,0,0) with height 2 gives five pieces and the head at the
        // end. Piece 2, at x 4, has y 1.92 = 4 × 2 × 0.4 × 0.6, a parabola peaking at 2 evaluated
        // 0.4 of the way along.
        arrows.CreatePath(Vector3.zero, new Vector3(10, 0, 0), 2, 6);
        var pieces = arrows.transform.Cast<Transform>().Where(t => t.name.StartsWith("piece")).ToList();
        var head = arrows.transform.Cast<Transform>().Single(t => t.name.StartsWith("head"));
        Assert.Equal(5, pieces.Count);
        Assert.True(Vector3.Distance(new Vector3(4, 1.92f, 0), pieces[2].position) < 1e-4f);
        Assert.Equal(new Vector3(10, 0, 0), head.position);
        // Pieces face up on the rising side and down on the falling side, and the head points down
        // into the end.
        Assert.True(pieces[0].forward.y > 0 && pieces[4].forward.y < 0 && head.forward.y < 0);

        // Rebuilding on a three-point path reuses the same pieces and leaves two active. Piece 1
        // at (0,2,4) is the quadratic Bézier midpoint 0.25·a + 0.5·b + 0.25·c.
        arrows.CreatePath(new[] { Vector3.zero, new Vector3(0, 4, 4), new Vector3(0, 0, 8) }, 3);
        Assert.Equal(2, pieces.Count(p => p.gameObject.activeSelf));
        Assert.True(Vector3.Distance(new Vector3(0, 2, 4), pieces[1].position) < 1e-4f);
        Assert.Equal(new Vector3(0, 0, 8), head.position);

        arrows.CreateMesh(new[] { Vector3.zero, new Vector3(0, 0, 4), new Vector3(0, 0, 8) }, 4, 0, 10, 3);
        // The mesh lives on a child named arrow.
        var mesh = arrows.transform.Find("arrow").GetComponent<MeshFilter>().mesh;
        Assert.Equal(56, mesh.vertexCount);
        Assert.Equal(84, mesh.triangles.Length);
        Assert.True(Vector3.Distance(new Vector3(0, 1, 8f / 3), mesh.vertices[0]) < 1e-4f);
    }

    [Fact]
    public void AimArrowRebuildsItsMeshForAShorterPath()
    {
        Game.Boot();
        var arrows = Made<ArrowManager>("aim", a => { a.arrowObj = new GameObject("head"); a.entityObj = new GameObject("piece"); a.entityMat = new Material(Shader.Find("Unlit")); });
        var points = new[] { Vector3.zero, new Vector3(0, 0, 4), new Vector3(0, 0, 8) };
        arrows.CreateMesh(points, 4, 0, 10, 3);
        // A second build with 2 instead of 4 shrinks the counts from 56 and 84 to 24 and 36, so
        // nothing from the longer build is kept.
        arrows.CreateMesh(points, 2, 0, 10, 3);
        var mesh = arrows.transform.Find("arrow").GetComponent<MeshFilter>().mesh;
        Assert.Equal(24, mesh.vertexCount);
        Assert.Equal(36, mesh.triangles.Length);
    }

    [Fact]
    public void CurveLineRunsABezierArcBetweenItsEndsRisingAndWideningWithTheirDistance()
    {
        Game.Boot();
        var a = new GameObject("a").transform;
        var b = new GameObject("b").transform;
        b.position = new Vector3(0, 0, 10);
        // LineRenderer is added before CurveMesh, so it already exists when the component wakes.
        var curve = Made<CurveMesh>("curve", c => { c.startPos = a; c.endPos = b; c.maxHeight = 4; c.maxWidth = 2; }, typeof(LineRenderer));
        Player.RunFrame();
        var line = curve.GetComponent<LineRenderer>();
        Assert.Equal(51, line.positionCount);
        Assert.Equal(Vector3.zero, line.GetPosition(0));
        Assert.Equal(new Vector3(0, 0, 10), line.GetPosition(50));
        Assert.Equal(3f, line.GetPosition(25).y, 3);
        Assert.Equal(2f, line.widthMultiplier);
        Assert.Equal(90f, curve.transform.eulerAngles.x, 2);

        // Ends 0.05 apart flatten the arc and shrink its width to zero.
        b.position = new Vector3(0, 0, 0.05f);
        Player.RunFrame();
        Assert.Equal(0f, line.widthMultiplier);
        Assert.Equal(0f, line.GetPosition(25).y, 3);
    }

    [Fact]
    public void ParabolaMeshBuildsItsRibbonOfLinesFromItselfToTheTarget()
    {
        Game.Boot();
        var arc = Made<ParabolaMesh>("arc", p => { p.Height = 2; p.PolygonNum = 30; p.Thickness = 0; }, typeof(MeshFilter), typeof(MeshRenderer));
        // Setting targetPosition turns the object to face the target and sets Length to the
        // distance, 8, before any frame runs.
        arc.targetPosition = new Vector3(8, 0, 0);
        Assert.Equal(8f, arc.Length);
        Assert.True(Vector3.Angle(Vector3.right, arc.transform.forward) < 0.1f);
        Player.RunFrame();
        var mesh = arc.GetComponent<MeshFilter>().mesh;
        // Vertices 0, 75 and 150 sample the start, middle and end: height 2 at the middle, z 4
        // halfway, and z 8 at the end. The mesh is built from lines.
        Assert.Equal(155, mesh.vertexCount);
        Assert.Equal(488, mesh.GetIndices(0).Length);
        Assert.Equal(MeshTopology.Lines, mesh.GetTopology(0));
        Assert.Equal(0f, mesh.vertices[0].y, 3);
        Assert.Equal(2f, mesh.vertices[75].y, 2);
        Assert.Equal(4f, mesh.vertices[75].z, 2);
        Assert.Equal(8f, mesh.vertices[150].z, 2);
        // Changing Height rebuilds the mesh on the next frame, halving the middle height.
        arc.Height = 1;
        Player.RunFrame();
        Assert.Equal(1f, arc.GetComponent<MeshFilter>().mesh.vertices[75].y, 2);
    }

    [Fact]
    public void GhostEffectLeavesTimedGhostsOfTheSkinnedPoseThenPlaysTheirEndAnimationAndClearsThem()
    {
        Game.Boot();
        var pose = new Mesh { vertices = new[] { Vector3.zero, Vector3.up, Vector3.right }, triangles = new[] { 0, 1, 2 } };
        var model = new GameObject("ghost");
        model.AddComponent<MeshFilter>();
        model.AddComponent<MeshRenderer>();
        model.AddComponent<NcCurveAnimation>().enabled = false;
        var effect = Made<GhostEffect>("trail", g =>
        {
            EffectArt.Set(g, "_ghostModel", model.transform);
            // Ghosts start at 0.1 s and repeat every 0.3 s while creation lasts, giving four
            // ghosts for 0.1, 0.4, 0.7 and 1.0 s.
            g.firstGhostTime = 0.1f; g.interval = 0.3f; g.lifeCycle = 2f; g.outOfCreateTime = 1f;
            g.effectDestroyTime = 1.5f; g.activeTime = -1f; g.endEffectType = GhostEffect.EndAnimationType.NcEffect;
        });
        var body = new GameObject("body");
        body.transform.SetParent(effect.transform);
        body.transform.position = new Vector3(3, 0, 0);
        body.AddComponent<SkinnedMeshRenderer>().sharedMesh = pose;
        System.Func<MeshFilter[]> ghosts = () => EffectArt.Find<MeshFilter>().Where(f => f.name.StartsWith("ghost(")).ToArray();

        // Seven frames pass 0.1 s, giving one ghost at the body's (3,0,0) with the skinned mesh's
        // vertices baked in.
        Player.RunFrames(7);
        Assert.Single(ghosts());
        Assert.Equal(new Vector3(3, 0, 0), ghosts()[0].transform.position);
        Assert.Equal(pose.vertices, ghosts()[0].mesh.vertices);
        // By about 1.03 s all four ghosts exist. Each one's NcCurveAnimation, disabled on the
        // model, is now enabled, so the end animation is playing.
        Player.RunFrames(55);
        Assert.Equal(4, ghosts().Length);
        Assert.All(ghosts(), g => Assert.True(g.GetComponent<NcCurveAnimation>().enabled));
        // By about 1.53 s, past effectDestroyTime 1.5, the ghosts are gone.
        Player.RunFrames(30);
        Assert.Empty(ghosts());
    }

    [Fact]
    public void AssociateEffectAndPrefabLinkCloneTheirPrefabsUnderThemselvesAndAutoDestroyRemovesItsObjectInTime()
    {
        Game.Boot();
        var spark = new GameObject("spark");
        spark.transform.position = new Vector3(1, 2, 3);
        // The clone goes under the holder at local zero, dropping the prefab's own position.
        var holder = Made<AssociateEffect>("holder", a => a.effectObjects.Add(spark));
        holder.transform.position = new Vector3(5, 0, 0);
        var clone = holder.transform.GetChild(0);
        Assert.Equal("spark(Clone)", clone.name);
        Assert.Equal(Vector3.zero, clone.localPosition);

        // Here the prefab's offset is kept, so (1,2,3) under a parent at (0,10,0) lands at
        // (1,12,3).
        var link = Made<PrefabLink>("link", l => l.prefabs = new[] { spark });
        link.transform.position = new Vector3(0, 10, 0);
        Assert.Equal(new Vector3(1, 12, 3), link.transform.GetChild(0).position);

        // 0.5 s is 30 frames. The object still exists at that point and is gone two frames later;
        // the == null checks rely on Unity's equality for destroyed objects.
        var timed = Made<AutoDestroy>("timed", d => d._destroyTime = 0.5f);
        Player.RunFrames(30);
        Assert.True(timed != null);
        Player.RunFrames(2);
        Assert.True(timed == null);
    }

    [Fact]
    public void SoundEffectToolSpawnsEachPrefabHalfASecondApartWithItsAnimatorState()
    {
        Game.Boot();
        var a = new GameObject("a"); a.AddComponent<Animator>();
        var b = new GameObject("b"); b.AddComponent<Animator>();
        Made<SoundEffectTool>("tool", t => { t.golist = new[] { a, b }; t.aniState = new[] { 3, 5 }; });
        // The first clone spawns on the first frame with animator state 3. The second appears
        // between frames 29 and 31, half a second later, at (1,1,1) with state 5.
        Player.RunFrame();
        var first = EffectArt.Find<Animator>().Single(x => x.name == "a(Clone)");
        Assert.Equal(3, first.GetInteger("state"));
        Player.RunFrames(28);
        Assert.DoesNotContain(EffectArt.Find<Animator>(), x => x.name == "b(Clone)");
        Player.RunFrames(2);
        var second = EffectArt.Find<Animator>().Single(x => x.name == "b(Clone)");
        Assert.Equal(new Vector3(1, 1, 1), second.transform.position);
        Assert.Equal(5, second.GetInteger("state"));
    }

    [Fact]
    public void RandomMoverDriftsOutWaitsComesBackAndStartsOver()
    {
        Game.Boot();
        var mover = Made<RandomTime2MoveLeftRight>("cloud", m =>
        {
            EffectArt.Set(m, "m_distance", new Vector2(2, 2));
            EffectArt.Set(m, "m_randomMoveTimeRange", new Vector2(1, 1));
            EffectArt.Set(m, "m_randomWaitTimeRange", new Vector2(0.5f, 0.5f));
            EffectArt.Set(m, "m_randomWaitRangeTimeEnd", new Vector2(0.5f, 0.5f));
        });
        // With fixed ranges the cycle is: 1 s moving out to x -2, a 0.5 s wait, 1 s back to 0, a
        // 0.5 s wait, then out again. That is why frames 30, 90, 120, 165 and 195 read -1, -2, -1,
        // 0 and -0.5.
        mover.transform.localPosition = new Vector3(0, 5, 0);
        Player.RunFrames(30);
        Assert.Equal(-1f, mover.transform.localPosition.x, 2);
        Player.RunFrames(60);
        Assert.Equal(-2f, mover.transform.localPosition.x, 2);
        Player.RunFrames(30);
        Assert.Equal(-1f, mover.transform.localPosition.x, 1);
        Player.RunFrames(45);
        Assert.Equal(0f, mover.transform.localPosition.x, 1);
        Player.RunFrames(30);
        Assert.Equal(-0.5f, mover.transform.localPosition.x, 1);
    }

    [Fact]
    public void TrailFadeNarrowsTheTrailToNothingOverItsTimeOncePlayed()
    {
        Game.Boot();
        var fade = Made<TrailRendererFade>("trail", f => EffectArt.Set(f, "_time", 0.5f), typeof(TrailRenderer));
        var trail = fade.GetComponent<TrailRenderer>();
        trail.startWidth = 2;
        // Before Play, the width is left untouched.
        Player.RunFrames(10);
        Assert.Equal(2f, trail.startWidth);
        fade.Play();
        // 15 frames is 0.25 s, half of _time 0.5, so the width is half of 2. By 35 frames it is 0
        // and the component has disabled itself.
        Player.RunFrames(15);
        Assert.Equal(1f, trail.startWidth, 3);
        Player.RunFrames(20);
        Assert.Equal(0f, trail.startWidth);
        Assert.False(fade.enabled);
    }

    [Fact]
    public void VertexAnimateGivesEachOfItsMaterialsItsPlaceAndRandomTimingWithinItsRanges()
    {
        Game.Boot();
        var mat = new Material(Shader.Find("Q5/Grass"));
        foreach (var p in new[] { "_TimeScale", "_TimeDelay", "_Offset" }) mat.SetFloat(p, -1);
        mat.SetVector("_Position", new Vector4(0, 0, 0, 0));
        mat.SetVector("_Direction", new Vector4(0, 0, 0, 0));
        var go = new GameObject("grass");
        go.transform.position = new Vector3(7, 0, 1);
        go.AddComponent<MeshRenderer>().sharedMaterial = mat;
        // The fields are set after AddComponent on an active object, so the asserted values show
        // the material is set up after Awake, by the first frame.
        var anim = go.AddComponent<VertexAnimate>();
        anim.minTimeScale = 2; anim.maxTimeScale = 3; anim.offset = 0.25f;
        anim.minDirection = new Vector3(0, 0, 1); anim.maxDirection = new Vector3(0, 0, 2);
        Player.RunFrame();
        var own = go.GetComponent<MeshRenderer>().sharedMaterial;
        // The renderer gets its own material, while the shared one keeps -1. _Position takes the
        // object's (7,0,1).
        Assert.NotSame(mat, own);
        Assert.Equal(new Vector4(7, 0, 1, 0), own.GetVector("_Position"));
        Assert.InRange(own.GetFloat("_TimeScale"), 2f, 3f);
        Assert.InRange(own.GetFloat("_TimeDelay"), 0f, 1f);
        Assert.InRange(own.GetVector("_Direction").z, 1f, 2f);
        Assert.Equal(0.25f, own.GetFloat("_Offset"));
        Assert.Equal(-1f, mat.GetFloat("_TimeScale"));
    }

    [Fact]
    public void FrameAnimatorShowsTheSpriteOfTheTimeAtItsFrameRate()
    {
        Game.Boot();
        var sprites = Enumerable.Range(0, 4).Select(i => new Sprite { name = "f" + i }).ToArray();
        var anim = Made<FrameAnimator>("flag", f => { f.sprites = sprites; f.framePerSecond = 8; });
        Player.RunFrame();
        var view = anim.GetComponent<SpriteRenderer>();
        // Past 0.4 s plus one frame, the time is about 0.417 s, and (int)(0.417 × 8) % 4 is 3, the
        // last sprite.
        Assert.True(Player.RunUntil(() => Time.timeSinceLevelLoad >= 0.4f, 60));
        Player.RunFrame();
        Assert.Same(sprites[(int)(Time.timeSinceLevelLoad * 8) % 4], view.sprite);
        Assert.Same(sprites[3], view.sprite);
    }

    [Fact]
    public void LightmapSyncCopiesEachRenderersBakedScaleAndOffsetIntoItsLightMapMaterialsAndSwapsShaders()
    {
        Game.Boot();
        var lit = Shader.Find("Q5/LightMap/Diffuse");
        var root = Made<SynBakedLightMap>("scene", s => { s._srcShader = lit; s._descShader = Shader.Find("Q5/Simple"); });
        var tree = new GameObject("tree");
        tree.transform.SetParent(root.transform);
        var leaf = new GameObject("leaf");
        leaf.transform.SetParent(tree.transform);
        var render = leaf.AddComponent<MeshRenderer>();
        render.sharedMaterial = new Material(lit);
        // lightmapScaleOffset holds the scale in xy and the offset in zw. SynBakedData copies them
        // into the _LightMap scale and offset of materials under the root.
        render.lightmapScaleOffset = new Vector4(0.5f, 0.5f, 0.25f, 0);
        root.SynBakedData();
        var mat = render.sharedMaterial;
        Assert.Equal(new Vector2(0.5f, 0.5f), mat.GetTextureScale("_LightMap"));
        Assert.Equal(new Vector2(0.25f, 0), mat.GetTextureOffset("_LightMap"));

        mat.SetTextureScale("_LightMap", Vector2.one);
        render.lightmapScaleOffset = new Vector4(1, 1, 0, 0);
        // SynUpdate writes back the 0.5 captured by SynBakedData, not the renderer's new value of
        // 1.
        root.SynUpdate();
        Assert.Equal(new Vector2(0.5f, 0.5f), mat.GetTextureScale("_LightMap"));
        // ExchangeShader swaps the source shader for the other one and returns true. Called with
        // false, it swaps back.
        Assert.True(root.ExchangeShader());
        Assert.Equal("Q5/Simple", mat.shader.name);
        root.ExchangeShader(false);
        Assert.Same(lit, mat.shader);
        root.ClearContentList();
    }

    [Fact]
    public void FxMakerHelpersPassSpeedAndActivationToTheLinkedEffectAndTheDontActiveMarkerRemovesItsObject()
    {
        Game.Boot();
        var linked = new GameObject("linked");
        var curve = linked.AddComponent<NcCurveAnimation>();
        curve.m_fDurationTime = 1f;
        curve.m_bAutoDestruct = true;
        curve.m_ScaleCurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 3));
        var owner = new GameObject("owner");
        NcDetachObject.Create(owner, linked);
        // Speed 2 plays the 1 s scale curve twice as fast. After 15 frames (0.25 s) it is halfway,
        // where the curve from 1 to 3 gives 2.
        NsEffectManager.AdjustSpeedRuntime(owner, 2f);
        Player.RunFrames(15);
        Assert.Equal(2f, linked.transform.localScale.x, 1);
        // Deactivating the owner also deactivates the detached linked object, and activating the
        // owner brings it back.
        NsEffectManager.SetActiveRecursively(owner, false);
        Assert.False(linked.activeSelf && owner.activeSelf);
        Assert.False(linked.activeSelf);
        NsEffectManager.SetActiveRecursively(owner, true);
        Assert.True(linked.activeSelf);
        Player.RunFrames(25);
        // The curve has not ended 25 frames later, and the auto-destruct removes linked within 10
        // more.
        Assert.False(curve.IsEndAnimation());
        Assert.True(Player.RunUntil(() => linked == null, 10));

        var marked = new GameObject("marked");
        marked.AddComponent<EffectScriptSample>();
        // With NcDontActive on it, the object is removed within one frame.
        marked.AddComponent<NcDisableDelayActive>();
        marked.AddComponent<NcDontActive>();
        Player.RunFrame();
        Assert.True(marked == null);
    }

    [Fact]
    public void RunningEffectTurnsItsParticlesToItsHeadingAndLaserBodyAndNgAnimationDoTheirParts()
    {
        Game.Boot();
        // With _direction false and the object turned 90 degrees about y, each particle gets a
        // rotation3D y of 270.
        var run = Made<RunningEffectRotate>("run", r => r._direction = false, typeof(ParticleSystem));
        run.transform.rotation = Quaternion.Euler(0, 90, 0);
        var system = run.GetComponent<ParticleSystem>();
        system.SetParticles(new ParticleSystem.Particle[3], 3);
        Player.RunFrame();
        var particles = new ParticleSystem.Particle[3];
        Assert.Equal(3, system.GetParticles(particles));
        Assert.All(particles, p => Assert.Equal(270f, p.rotation3D.y, 2));

        var body = Made<LaserBodyAnimation>("body", l => { }, typeof(MeshRenderer));
        // A laser length of 12 sets the main texture tiling to (3,1) on the next frame.
        body.SetLaserLength(12);
        Player.RunFrame();
        Assert.Equal(new Vector2(3, 1), body.GetComponent<MeshRenderer>().material.GetTextureScale("_MainTex"));

        var legacy = new GameObject("legacy").AddComponent<Animation>();
        var clips = Enumerable.Range(0, 3).Select(i => new AnimationClip { name = "c" + i }).ToArray();
        foreach (var c in clips) legacy.AddClip(c, c.name);
        var swap = new AnimationClip { name = "swap" };
        // Replaces the clip at index 1 and keeps the order. GetAnimationByIndex returns null past
        // the last state.
        NgAnimation.SetAnimation(legacy, 1, swap);
        Assert.Equal(new[] { "c0", "swap", "c2" }, legacy.Cast<AnimationState>().Select(s => s.name));
        Assert.Same(clips[2], NgAnimation.GetAnimationByIndex(legacy, 2).clip);
        Assert.Null(NgAnimation.GetAnimationByIndex(legacy, 3));
    }
}
