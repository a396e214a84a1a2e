using System.Collections.Generic;
using System.Linq;
using Lannotro.Q5.Base;
using UnityEngine;
using Xunit;

public class Area6PropTests
{
    /// <summary>A component whose fields are set before it wakes, as a scene's or prefab's values are.</summary>
    static T Made<T>(string name, System.Action<T> values, params System.Type[] others) where T : Component
    {
        var go = new GameObject(name);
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
        arrows.CreatePath(Vector3.zero, new Vector3(10, 0, 0), 2, 6);
        var pieces = arrows.transform.Cast<Transform>().Where(t => t.name.StartsWith("piece")).ToList();
        var head = arrows.transform.Cast<Transform>().Single(t => t.name.StartsWith("head"));
        Assert.Equal(5, pieces.Count);
        Assert.True(Vector3.Distance(new Vector3(4, 1.92f, 0), pieces[2].position) < 1e-4f);
        Assert.Equal(new Vector3(10, 0, 0), head.position);
        Assert.True(pieces[0].forward.y > 0 && pieces[4].forward.y < 0 && head.forward.y < 0);

        arrows.CreatePath(new[] { Vector3.zero, new Vector3(0, 4, 4), new Vector3(0, 0, 8) }, 3);
        Assert.Equal(2, pieces.Count(p => p.gameObject.activeSelf));
        Assert.True(Vector3.Distance(new Vector3(0, 2, 4), pieces[1].position) < 1e-4f);
        Assert.Equal(new Vector3(0, 0, 8), head.position);

        arrows.CreateMesh(new[] { Vector3.zero, new Vector3(0, 0, 4), new Vector3(0, 0, 8) }, 4, 0, 10, 3);
        var mesh = arrows.transform.Find("arrow").GetComponent<MeshFilter>().mesh;
        Assert.Equal(56, mesh.vertexCount);
        Assert.Equal(84, mesh.triangles.Length);
        Assert.True(Vector3.Distance(new Vector3(0, 1, 8f / 3), mesh.vertices[0]) < 1e-4f);
    }

    [Fact]
    public void CurveLineRunsABezierArcBetweenItsEndsRisingAndWideningWithTheirDistance()
    {
        Game.Boot();
        var a = new GameObject("a").transform;
        var b = new GameObject("b").transform;
        b.position = new Vector3(0, 0, 10);
        var curve = Made<CurveMesh>("curve", c => { c.startPos = a; c.endPos = b; c.maxHeight = 4; c.maxWidth = 2; }, typeof(LineRenderer));
        Player.RunFrame();
        var line = curve.GetComponent<LineRenderer>();
        Assert.Equal(51, line.positionCount);
        Assert.Equal(Vector3.zero, line.GetPosition(0));
        Assert.Equal(new Vector3(0, 0, 10), line.GetPosition(50));
        Assert.Equal(3f, line.GetPosition(25).y, 3);
        Assert.Equal(2f, line.widthMultiplier);
        Assert.Equal(90f, curve.transform.eulerAngles.x, 2);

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
        arc.targetPosition = new Vector3(8, 0, 0);
        Assert.Equal(8f, arc.Length);
        Assert.True(Vector3.Angle(Vector3.right, arc.transform.forward) < 0.1f);
        Player.RunFrame();
        var mesh = arc.GetComponent<MeshFilter>().mesh;
        Assert.Equal(155, mesh.vertexCount);
        Assert.Equal(488, mesh.GetIndices(0).Length);
        Assert.Equal(MeshTopology.Lines, mesh.GetTopology(0));
        Assert.Equal(0f, mesh.vertices[0].y, 3);
        Assert.Equal(2f, mesh.vertices[75].y, 2);
        Assert.Equal(4f, mesh.vertices[75].z, 2);
        Assert.Equal(8f, mesh.vertices[150].z, 2);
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
            Area6Fx.Set(g, "_ghostModel", model.transform);
            g.firstGhostTime = 0.1f; g.interval = 0.3f; g.lifeCycle = 2f; g.outOfCreateTime = 1f;
            g.effectDestroyTime = 1.5f; g.activeTime = -1f; g.endEffectType = GhostEffect.EndAnimationType.NcEffect;
        });
        var body = new GameObject("body");
        body.transform.SetParent(effect.transform);
        body.transform.position = new Vector3(3, 0, 0);
        body.AddComponent<SkinnedMeshRenderer>().sharedMesh = pose;
        System.Func<MeshFilter[]> ghosts = () => Area6Fx.Find<MeshFilter>().Where(f => f.name.StartsWith("ghost(")).ToArray();

        Player.RunFrames(7);
        Assert.Single(ghosts());
        Assert.Equal(new Vector3(3, 0, 0), ghosts()[0].transform.position);
        Assert.Equal(pose.vertices, ghosts()[0].mesh.vertices);
        Player.RunFrames(55);
        Assert.Equal(4, ghosts().Length);
        Assert.All(ghosts(), g => Assert.True(g.GetComponent<NcCurveAnimation>().enabled));
        Player.RunFrames(30);
        Assert.Empty(ghosts());
    }
}
