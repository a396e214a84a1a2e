/*
 * Checks battle-side components in a booted game by stepping frames with Player.RunFrame and
 * reading the results from transforms, renderers and the audio manager. The components covered are
 * mesh batching, hit bounce, shake, scale and fade effects, building bobbing, spring bones, and
 * per-state animator sounds. Every test calls Game.Boot first and builds its own objects. Quad and
 * MeshObject supply the four-vertex meshes that the batching test merges.
 */
using System.Linq;
using Lannotro.Q5.Battle;
using UnityChan;
using UnityEngine;
using Xunit;

public class BattleComponentTests
{
    /// <summary>
    /// Builds a new unit square in the XZ plane, with corners at 0 and 1 and two triangles, so each
    /// batched object adds exactly four vertices to a merged mesh.
    /// </summary>
    static Mesh Quad()
    {
        return new Mesh
        {
            vertices = new[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(0, 0, 1), new Vector3(1, 0, 1) },
            triangles = new[] { 0, 2, 1, 1, 2, 3 }
        };
    }

    /// <summary>
    /// Makes a named object that draws a fresh Quad with the given shared material at a world
    /// position; the batching test gives both of its objects the same material.
    /// </summary>
    static GameObject MeshObject(string name, Material mat, Vector3 pos)
    {
        var go = new GameObject(name);
        go.AddComponent<MeshFilter>().sharedMesh = Quad();
        go.AddComponent<MeshRenderer>().sharedMaterial = mat;
        go.transform.position = pos;
        return go;
    }

    [Fact]
    public void StaticObjectsAreBatchedIntoOneMeshAndShowAgainWhenTakenOut()
    {
        Game.Boot();
        Player.RunFrame();
        MeshBatchManager batch = ioo.batchManager;
        var mat = new Material(Shader.Find("Q5/Building")) { name = "stone" };
        var a = MeshObject("a", mat, new Vector3(10, 0, 0));
        var b = MeshObject("b", mat, new Vector3(20, 0, 0));
        // Both objects share one material and pass layer 9; the test runs a frame before it looks
        // for the merged result.
        batch.AddBatch(a, 9);
        batch.AddBatch(b, 9);
        Player.RunFrame();

        Transform root = batch.transform.Find("BatchRoot");
        Assert.Equal(1, root.childCount);
        Mesh merged = root.GetChild(0).GetComponent<MeshFilter>().sharedMesh;
        // Two quads of four vertices make 8. The vertex (21, 0, 1) is b's local corner (1, 0, 1)
        // moved by b's position (20, 0, 0), so merged vertices are in world space.
        Assert.Equal(8, merged.vertexCount);
        Assert.Contains(new Vector3(21, 0, 1), merged.vertices);
        // A batched source stops drawing itself and takes the layer passed to AddBatch.
        Assert.False(a.GetComponent<MeshRenderer>().enabled);
        Assert.Equal(9, a.layer);

        // Deactivating b drops its four vertices from the same Mesh instance on the next frame,
        // and reactivating it puts them back; merged is never fetched again.
        b.SetActive(false);
        Player.RunFrame();
        Assert.Equal(4, merged.vertexCount);
        b.SetActive(true);
        Player.RunFrame();
        Assert.Equal(8, merged.vertexCount);

        // DelBatch gives the renderer back to the object, and removing the last member removes the
        // merged child altogether.
        batch.DelBatch(a);
        Player.RunFrame();
        Assert.True(a.GetComponent<MeshRenderer>().enabled);
        Assert.Equal(4, merged.vertexCount);
        batch.DelBatch(b);
        Player.RunFrame();
        Assert.Equal(0, root.childCount);
        Assert.True(b.GetComponent<MeshRenderer>().enabled);
    }

    [Fact]
    public void HitBounceSquashesStretchesAndSettles()
    {
        Game.Boot();
        var go = new GameObject("b");
        var hit = go.AddComponent<BattleHitObject>();
        hit.Play();
        Player.RunFrame();
        Assert.Equal(0.9f, go.transform.localScale.y, 3);
        float minY = 1, maxY = 1, maxX = 1;
        for (int i = 0; i < 70; i++)
        {
            Player.RunFrame();
            Vector3 s = go.transform.localScale;
            minY = Mathf.Min(minY, s.y); maxY = Mathf.Max(maxY, s.y); maxX = Mathf.Max(maxX, s.x);
        }
        Assert.InRange(minY, 0.49f, 0.6f);
        Assert.InRange(maxY, 1.15f, 1.21f);
        Assert.InRange(maxX, 1.15f, 1.21f);
        Assert.Equal(Vector3.one, go.transform.localScale);
    }

    [Fact]
    public void ShakeMovesInThePlaneAndReturns()
    {
        Game.Boot();
        var go = new GameObject("s");
        go.transform.position = new Vector3(3, 2, 5);
        var shake = go.AddComponent<ShakeGameObject>();
        shake.SetConfigByParam(0.001f, 0.2f, 0.5f);
        shake.Play();
        bool moved = false;
        for (int i = 0; i < 10; i++)
        {
            Player.RunFrame();
            Vector3 p = go.transform.position;
            Assert.Equal(2f, p.y);
            Assert.True(new Vector2(p.x - 3, p.z - 5).magnitude <= 0.5f + 1e-5f);
            moved |= p != new Vector3(3, 2, 5);
        }
        Assert.True(moved);
        Player.RunFrames(10);
        Assert.Equal(new Vector3(3, 2, 5), go.transform.position);
    }

    [Fact]
    public void ScaleSwellsWithShrinkingPeaksAndEndsAtStart()
    {
        Game.Boot();
        var go = new GameObject("s");
        var scale = go.AddComponent<ScaleGameObject>();
        scale.SetConfigByParam(1f, 1.1f, 2, 0.01f, 0.5f);
        scale.Play();
        float peak = 1f;
        for (int i = 0; i < 15; i++) { Player.RunFrame(); peak = Mathf.Max(peak, go.transform.localScale.x); }
        Assert.InRange(peak, 1.1f, 1.115f);
        Player.RunFrames(40);
        Assert.Equal(Vector3.one, go.transform.localScale);

        scale.SetConfigByParam(1f, 0.9f, 2, 0.01f, 0.5f);
        scale.Play();
        float low = 1f;
        for (int i = 0; i < 15; i++) { Player.RunFrame(); low = Mathf.Min(low, go.transform.localScale.x); }
        Assert.InRange(low, 0.885f, 0.9f);
    }

    [Fact]
    public void TransparencyFadesToNothingAndCallsBackOnce()
    {
        Game.Boot();
        var tex = new Texture { name = "wall" };
        var go = new GameObject("t");
        var body = new GameObject("body");
        body.transform.SetParent(go.transform);
        var mat = new Material(Shader.Find("Q5/Building"));
        mat.mainTexture = tex;
        body.AddComponent<MeshRenderer>().sharedMaterials = new[] { mat, mat };
        new GameObject("fx").transform.SetParent(go.transform);
        go.transform.Find("fx").gameObject.AddComponent<MeshRenderer>().sharedMaterials = new Material[0];
        var fade = go.AddComponent<TransparentObject>();
        int calls = 0;
        fade.Play(args => calls++);
        Material[] shown = body.GetComponent<MeshRenderer>().sharedMaterials;
        Assert.Equal(2, shown.Length);
        Assert.All(shown, m => Assert.Equal("Q5/Unity/Unlit/Transparent", m.shader.name));
        Assert.Same(tex, shown[1].mainTexture);
        // By 60 frames the fade has stopped, the callback has run exactly once, and the first
        // material's alpha is 0.
        Player.RunFrames(60);
        Assert.False(fade.IsPlaying());
        Assert.Equal(1, calls);
        Assert.Equal(0f, body.GetComponent<MeshRenderer>().sharedMaterials[0].color.a);

        // A fade played again from the finish callback reports its own finish.
        fade.Play(args => fade.Play(a => calls++));
        // The outer callback does not count anything, so calls can reach 2 only if the fade
        // started from inside the finish callback completes and fires its own callback within
        // these 90 frames.
        Player.RunFrames(90);
        Assert.False(fade.IsPlaying());
        Assert.Equal(2, calls);
    }

    [Fact]
    public void FlowBobsWhileMovedAndDropsBackWhenStopped()
    {
        Game.Boot();
        var go = new GameObject("f");
        var flow = go.AddComponent<BuildingFlow>();
        Player.RunFrames(36);
        Assert.InRange(go.transform.position.y, 0.39f, 0.41f);
        flow.Stop();
        Assert.Equal(0f, go.transform.position.y);
        Assert.False(flow.IsPlaying());
    }

    [Fact]
    public void SpringBoneSwingsBehindItsParentStaysOutOfCollidersAndSettles()
    {
        Game.Boot();
        var root = new GameObject("root");
        var manager = root.AddComponent<SpringManager>();
        var hair = new GameObject("hair");
        hair.transform.SetParent(root.transform, false);
        var tip = new GameObject("tip");
        tip.transform.SetParent(hair.transform, false);
        tip.transform.localPosition = new Vector3(0, -1, 0);
        var bone = hair.AddComponent<SpringBone>();
        bone.child = tip.transform;
        bone.boneAxis = new Vector3(0, -1, 0);
        // hair is one level below root, and depthInHierarchy reads 1.
        Assert.Equal(1, bone.depthInHierarchy);
        Player.RunFrames(5);
        Assert.True(Quaternion.Angle(Quaternion.identity, hair.transform.rotation) < 0.1f);

        root.transform.position = new Vector3(1, 0, 0);
        Player.RunFrame();
        Vector3 tipPos = tip.transform.position;
        Assert.True(tipPos.x < 0.9f); // the tip trails behind the move
        Assert.Equal(1f, Vector3.Distance(hair.transform.position, tipPos), 3);
        Player.RunFrames(600);
        Assert.True(Quaternion.Angle(Quaternion.identity, hair.transform.rotation) < 5f);

        var ball = new GameObject("ball");
        ball.transform.SetParent(root.transform, false);
        ball.transform.localPosition = new Vector3(0, -1, 0.1f);
        ball.AddComponent<SpringCollider>().radius = 0.3f;
        Player.RunFrames(30);
        // The collider sits 0.1 from the tip's rest point, and the tip must end at least the sum
        // of both radii from it, less 1e-3.
        Assert.True(Vector3.Distance(tip.transform.position, ball.transform.position) >= 0.3f + bone.radius - 1e-3f);
    }

    [Fact]
    public void AnimatorStatePlaysItsSoundOncePerEntry()
    {
        Game.Boot();
        Player.RunFrame();
        var sound = new GameObject("hit_sound");
        sound.AddComponent<AudioSource>().clip = new AudioClip { name = "hit", length = 0.5f };
        sound.GetComponent<AudioSource>().playOnAwake = false;
        var audio = ScriptableObject.CreateInstance<AudioPlayer>();
        audio.go = sound;
        audio.delay = 0.1f;
        var ctrl = new RuntimeAnimatorController();
        ctrl.AddState(new AnimationClip { name = "stand", length = 1f, wrapMode = WrapMode.Loop });
        ctrl.AddState(new AnimationClip { name = "attack", length = 1f }, audio);
        var unit = new GameObject("unit");
        unit.transform.position = new Vector3(4, 0, 4);
        var animator = unit.AddComponent<Animator>();
        animator.runtimeAnimatorController = ctrl;
        Transform sounds = ioo.audioManager.transform;
        // Counts playing sources named hit_sound anywhere under the audio manager's transform.
        int Playing() => sounds.GetComponentsInChildren<AudioSource>().Count(s => s.gameObject.name == "hit_sound" && s.isPlaying);

        Player.RunFrames(10);
        Assert.Equal(0, Playing());
        animator.Play("attack");
        Player.RunFrames(5);
        Assert.Equal(0, Playing());
        // The 0.1 delay holds the sound back: nothing plays after five frames and one copy plays
        // by eight, placed at the unit's position (4, 0, 4).
        Player.RunFrames(3);
        Assert.Equal(1, Playing());
        Assert.Equal(new Vector3(4, 0, 4), sounds.GetComponentInChildren<AudioSource>().transform.position);
        Player.RunFrames(20);
        // The copy is still present 20 frames later and gone after 40 more.
        Assert.Equal(1, sounds.GetComponentsInChildren<AudioSource>().Length);
        Player.RunFrames(20);
        Assert.Empty(sounds.GetComponentsInChildren<AudioSource>());
        // Switching to stand and back to attack counts as a fresh entry, so one copy plays again.
        animator.Play("stand");
        animator.Play("attack");
        Player.RunFrames(10);
        Assert.Equal(1, Playing());
    }
}
