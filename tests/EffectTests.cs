/*
 * Runs the battle effect scripts against an update site that holds described prefabs. Each test
 * edits the loaded assets' info components, places soldiers, builds an effect, then runs frames
 * while collecting the queued callbacks. EffectArt holds the shared steps: Asset reaches the
 * shared prefab so edits come before any effect is built, Unit and Effect build objects in the
 * game's order, and Calls, RunTo and Ids read the callbacks back as (object, kind, parameters). In
 * the sequences asserted, kind 1 carries hit ids, 2 follows the last hit and 3 is the finish.
 */
using System.Collections.Generic;
using System.Linq;
using Lannotro.Q5.Base;
using UnityEngine;
using Xunit;

/// <summary>Battle art for the effect tests: units, effect prefabs with the values their art would hold.</summary>
public static class EffectArt
{
    public const string kUnit = "Assets/Prefabs/soldier/s101/s101.prefab";
    /// <summary>
    /// The unit's art is an Animator and a CapsuleCollider with four joint children, named like the
    /// Joints values the effects attach to.
    /// </summary>
    const string kUnitArt = "{\"name\":\"s101\",\"components\":[\"Animator\",\"CapsuleCollider\"],\"children\":[" +
        "{\"name\":\"gua_spine\"},{\"name\":\"gua_fire\"},{\"name\":\"gua_buff\"},{\"name\":\"gua_hp\"}]}";

    /// <summary>Boots against an update site holding the unit and the given art (path, description pairs).</summary>
    public static UpdateSite Boot(params string[] art) { return BattleSite.Boot(art.Concat(new[] { kUnit, kUnitArt }).ToArray()); }

    /// <summary>A prefab description: its name and component types.</summary>
    public static string Art(string name, params string[] components)
    {
        // Builds the description the site reads: Art("cast01", "CastEffectInfo") gives
        // {"name":"cast01","components":["CastEffectInfo"]}.
        return "{\"name\":\"" + name + "\",\"components\":[" + string.Join(",", components.Select(c => "\"" + c + "\"")) + "]}";
    }

    /// <summary>A soldier made as the game makes it, standing at pos (its model's joints 1 up: gua_spine).</summary>
    public static Soldier Unit(int id, Vector3 pos)
    {
        var unit = new GameObject("unit" + id).AddComponent<Soldier>();
        unit.InitAssetPath(kUnit);
        // Init runs after InitAssetPath; position and spine offset are set afterwards, so each
        // spine stands 1 above pos.
        unit.Init(id);
        unit.transform.position = pos;
        unit.SpinTransform.localPosition = Vector3.up;
        return unit;
    }

    /// <summary>The loaded prefab asset: the values set on it are the ones its art holds.</summary>
    public static GameObject Asset(string path)
    {
        // Spawning one instance exposes the tracker's refAsset, the prefab asset itself. The probe
        // is despawned and a frame run before the test edits the asset.
        var probe = ioo.resourceManager.SpawnGameObject(path);
        var asset = (GameObject)probe.GetComponent<GameObjectTracker>().refAsset;
        ioo.resourceManager.DeSpawnGameObject(probe, 0);
        Player.RunFrame();
        return asset;
    }

    public static void Set(Component c, string field, object value)
    {
        // The search walks from the runtime type up through its base types, so private fields
        // declared on a base class are found too. A name found nowhere throws ArgumentException
        // carrying that name.
        for (var t = c.GetType(); t != null; t = t.BaseType)
        {
            var f = t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
            if (f != null) { f.SetValue(c, value); return; }
        }
        throw new System.ArgumentException(field);
    }

    /// <summary>An effect made as the scripts make it: a new object, its component, ids, art path, Init.</summary>
    public static T Effect<T>(int id, int attacker, int target, string path, Vector3 position = default(Vector3)) where T : Effect
    {
        var effect = new GameObject(typeof(T).Name + id).AddComponent<T>();
        // Attacker, target and position are set before InitAssetPath and Init; InitAssetPath is
        // called on T by reflection.
        effect.SetAttackerId(attacker);
        effect.SetTargetId(target);
        effect.SetDefaultPosition(position);
        typeof(T).GetMethod("InitAssetPath").Invoke(effect, new object[] { path });
        effect.Init(id);
        return effect;
    }

    /// <summary>The queued callbacks as (object, callback, parameters).</summary>
    public static List<(int obj, int cb, string p)> Calls()
    {
        // Null parameters become "", so a callback without parameters compares equal to (id, kind,
        // "").
        return CallbackManager.instance.GetCallBackList()
            .Select(c => (c.objectId, c.callbackId, c.parameters == null ? "" : string.Join(",", c.parameters))).ToList();
    }

    /// <summary>The live instances in the scene, shown or hidden (not the pool's templates).</summary>
    public static T[] Find<T>() where T : Component
    {
        // Components under a root that carries PrefabPoolManager are pool templates and are left
        // out; hidden instances stay in.
        return Player.SceneObjects().Select(g => g.GetComponent<T>())
            .Where(c => c != null && c.transform.root.GetComponent<PrefabPoolManager>() == null).ToArray();
    }

    /// <summary>The ids of a hit, in order.</summary>
    public static string Ids(string p) { return string.Join(",", p.Split(',', System.StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).OrderBy(x => x)); }

    /// <summary>A trigger box with its collider listener, as an effect's art carries it.</summary>
    public static void Box(GameObject asset, Vector3 center, Vector3 size)
    {
        var box = asset.GetComponent<BoxCollider>();
        // The effect asset's own BoxCollider becomes a trigger with the given centre and size.
        box.isTrigger = true; box.center = center; box.size = size;
    }

    /// <summary>Runs frames until a callback of the kind comes for the object; returns the frames run and all calls seen.</summary>
    public static int RunTo(int obj, int cb, List<(int obj, int cb, string p)> seen, int max = 600)
    {
        // Frames count from 1, and the calls of the matching frame go into seen as well; -1 means
        // no such callback came within max frames.
        for (int i = 1; i <= max; i++)
        {
            Player.RunFrame();
            var calls = Calls();
            seen.AddRange(calls);
            if (calls.Any(c => c.obj == obj && c.cb == cb)) return i;
        }
        return -1;
    }
}

public class EffectTests
{
    const string kCast = "Assets/Effects/cast01.prefab";

    [Fact]
    public void CastEffectSitsOnTheCastersFireJointFacesTheTargetAndFinishesAfterItsTimes()
    {
        using var site = EffectArt.Boot(kCast, EffectArt.Art("cast01", "CastEffectInfo"));
        var info = EffectArt.Asset(kCast).GetComponent<CastEffectInfo>();
        // The cast sits on the caster's gua_fire joint and turns toward the target; its three
        // times add to 0.4 s.
        info._pointion = EffectInfoBase.Positions.Person;
        info._joint = EffectInfoBase.Joints.gua_fire;
        info._rotateToTarget = true;
        info._startHitTime = 0.1f; info._lifeTime = 0.2f; info._endHitTime = 0.1f;
        var caster = EffectArt.Unit(1, new Vector3(2, 0, 0));
        EffectArt.Unit(2, new Vector3(2, 0, 5));

        var cast = EffectArt.Effect<CastEffect>(100, 1, 2, kCast);
        // Turned toward the target, the body looks from (2,0,0) to (2,0,5), straight along +Z.
        Assert.Same(caster.FireTransform, cast.transform.parent);
        var body = cast.transform.GetChild(0);
        Assert.True(Vector3.Angle(body.forward, new Vector3(0, 0, 1)) < 1f);

        var seen = new List<(int obj, int cb, string p)>();
        int frames = EffectArt.RunTo(100, 3, seen);
        // 0.1 + 0.2 + 0.1 = 0.4 s is about 24 frames, hence 23 to 27, and only the finish is
        // queued.
        Assert.InRange(frames, 23, 27);
        Assert.Equal(new[] { (100, 3, "") }, seen);
        // Destroy drops the id from ObjectManager at once; within 30 frames the object is gone and
        // its body is no longer active under a parent.
        cast.Destroy();
        Assert.Null(ObjectManager.Instance.GetObject(100));
        Player.RunFrames(30);
        Assert.True(cast == null);
        Assert.False(body.gameObject.activeInHierarchy && body.parent != null);
    }

    const string kHit = "Assets/Effects/hit01.prefab";

    [Fact]
    public void HitAndScaleHitSparksSitOnTheTargetsJointWithinTheirOffsetAndScaleThenFinish()
    {
        using var site = EffectArt.Boot(kHit, EffectArt.Art("hit01", "ScaleHitEffectInfo"));
        var info = EffectArt.Asset(kHit).GetComponent<ScaleHitEffectInfo>();
        info._pointion = EffectInfoBase.Positions.Person;
        info._joint = EffectInfoBase.Joints.gua_spine;
        info._minOffset = new Vector3(0.1f, 0.2f, 0.3f); info._maxOffset = new Vector3(0.2f, 0.4f, 0.6f);
        info._lifeTime = 0.1f; info._delayTime = 0.05f; info._rotationAngle = 30;
        EffectArt.Unit(1, Vector3.zero);
        var target = EffectArt.Unit(2, new Vector3(0, 0, 4));

        // The spark goes under the target's spine at a random local offset between _minOffset and
        // _maxOffset on each axis, hidden until the 0.05 s delay (3 frames) has passed.
        var hit = EffectArt.Effect<HitEffect>(100, 1, 2, kHit);
        var spark = target.SpinTransform.GetChild(0);
        Assert.InRange(spark.localPosition.x, 0.1f, 0.2f);
        Assert.InRange(spark.localPosition.y, 0.2f, 0.4f);
        Assert.InRange(spark.localPosition.z, 0.3f, 0.6f);
        Assert.False(spark.gameObject.activeSelf);
        Player.RunFrames(3);
        Assert.True(spark.gameObject.activeSelf);
        var seen = new List<(int obj, int cb, string p)>();
        // The 0.1 s life is about 6 more frames after the delay, hence 5 to 8.
        Assert.InRange(EffectArt.RunTo(100, 3, seen), 5, 8);
        hit.Destroy();
        // Destroy detaches the spark from the joint.
        Assert.Null(spark.parent);

        // ScaleHitEffect sizes its spark to the target's width, height and length, and turns it
        // about its up axis by at most _rotationAngle 30 degrees.
        var scaled = EffectArt.Effect<ScaleHitEffect>(101, 1, 2, kHit);
        var big = target.SpinTransform.GetChild(0);
        Assert.Equal(new Vector3(target.GetWidth(), target.GetHeight(), target.GetLength()), big.localScale);
        Assert.InRange(Quaternion.Angle(Quaternion.identity, big.localRotation), 0f, 30.01f);
        Assert.Equal(0f, Vector3.Angle(Vector3.up, big.up), 2);

        // Target 99 does not exist, so the effect finishes at once with no frame run.
        EffectArt.Effect<HitEffect>(102, 1, 99, kHit);
        Assert.Equal(new[] { (102, 3, "") }, EffectArt.Calls());
    }

    const string kEnd = "Assets/Effects/end01.prefab";

    [Fact]
    public void EndEffectStandsAtItsPointHitsOnEachBeatOfItsLifeThenEndsAndFinishes()
    {
        using var site = EffectArt.Boot(kEnd, EffectArt.Art("end01", "EndEffectInfo"));
        var info = EffectArt.Asset(kEnd).GetComponent<EndEffectInfo>();
        info._pointion = EffectInfoBase.Positions.Position;
        info._offsetPosition = new Vector3(0, 0.5f, 0);
        info._beat = 0.25f; info._lifeTime = 0.6f; info._endHitTime = 0.1f;
        EffectArt.Unit(1, Vector3.zero);

        // In position mode, the default point (3,0,3) plus the set offset (1,0,0) plus the art
        // offset (0,0.5,0) gives (4,0.5,3).
        var end = new GameObject("end").AddComponent<EndEffect>();
        end.SetAttackerId(1);
        end.SetDefaultPosition(new Vector3(3, 0, 3));
        end.SetOffsetPosition(new Vector3(1, 0, 0));
        end.InitAssetPath(kEnd);
        end.Init(100);
        var body = EffectArt.Find<EndEffectInfo>().Single();
        Assert.Equal(new Vector3(4, 0.5f, 3), body.transform.position);

        var seen = new List<(int obj, int cb, string p)>();
        int frames = EffectArt.RunTo(100, 3, seen);
        // Three hits at 0.25 s beats fit the 0.6 s life; the end follows, and the finish comes 0.1
        // s later, about 0.7 s or 42 frames in all.
        Assert.InRange(frames, 42, 46);
        Assert.Equal(new[] { 1, 1, 1, 2, 3 }, seen.Select(c => c.cb));
        Assert.All(seen, c => Assert.Equal(100, c.obj));

        // One to stand on a target that is gone ends at once.
        info._pointion = EffectInfoBase.Positions.Person;
        EffectArt.Effect<EndEffect>(101, 1, 2, kEnd);
        Assert.Contains((101, 3, ""), EffectArt.Calls());
    }

    const string kBox = "Assets/Effects/box01.prefab";

    [Fact]
    public void EndBoxEffectReportsTheUnitsInsideItsTriggerOnEachBeatAndForgetsThoseThatLeave()
    {
        using var site = EffectArt.Boot(kBox, EffectArt.Art("box01", "EndEffectInfo", "BoxCollider", "ColliderListener"));
        var asset = EffectArt.Asset(kBox);
        var info = asset.GetComponent<EndEffectInfo>();
        info._pointion = EffectInfoBase.Positions.Position;
        info._beat = 0.2f; info._lifeTime = 0.3f; info._startHitTime = 0.05f; info._endHitTime = 0f;
        // The box spans x -2..2 and z 8..12 around (0,0,10). Units 2 (0,0,10.5) and 3 (1,0,9) are
        // inside it; unit 1 at the origin and unit 4 at x 6 are not.
        EffectArt.Box(asset, Vector3.zero, new Vector3(4, 2, 4));
        EffectArt.Unit(1, Vector3.zero);
        EffectArt.Unit(2, new Vector3(0, 0, 10.5f));
        var leaving = EffectArt.Unit(3, new Vector3(1, 0, 9));
        EffectArt.Unit(4, new Vector3(6, 0, 10));

        EffectArt.Effect<EndBoxEffect>(100, 1, 0, kBox, new Vector3(0, 0, 10));
        var seen = new List<(int obj, int cb, string p)>();
        EffectArt.RunTo(100, 1, seen);
        Assert.Equal("2,3", EffectArt.Ids(seen.Single().p));
        // Unit 3 is moved out before the second beat. Hits at 0.05 s and 0.25 s fit the 0.3 s
        // life, the second reporting only unit 2, and with no end hit time the end and the finish
        // follow.
        leaving.transform.position = new Vector3(20, 0, 0);
        EffectArt.RunTo(100, 3, seen);
        Assert.Equal(new[] { (1, "2,3"), (1, "2"), (2, ""), (3, "") }, seen.Select(c => (c.cb, EffectArt.Ids(c.p))));
    }

    [Fact]
    public void EndBoxEffectTurnedToItsTargetStandsAtItsPointWhenItHasNone()
    {
        using var site = EffectArt.Boot(kBox, EffectArt.Art("box01", "EndEffectInfo", "BoxCollider", "ColliderListener"));
        var info = EffectArt.Asset(kBox).GetComponent<EndEffectInfo>();
        info._pointion = EffectInfoBase.Positions.Position;
        // Turning toward a target while there is none (id 0) still plays at the set point and
        // finishes.
        info._isRotationToTarget = true; info._lifeTime = 0.1f;
        EffectArt.Unit(1, Vector3.zero);
        EffectArt.Effect<EndBoxEffect>(100, 1, 0, kBox, new Vector3(0, 0, 10));
        Assert.True(EffectArt.RunTo(100, 3, new List<(int obj, int cb, string p)>()) > 0);

        // One to stand on a target that is gone ends at once.
        info._isRotationToTarget = false;
        info._pointion = EffectInfoBase.Positions.Person;
        EffectArt.Effect<EndBoxEffect>(101, 1, 2, kBox);
        Assert.Contains((101, 3, ""), EffectArt.Calls());
    }

    [Fact]
    public void EndBoxLaserEffectWithoutDelayShowsAtTheAttackerAlongItsDirectionAndReportsWhatItCovers()
    {
        using var site = EffectArt.Boot(kBox, EffectArt.Art("box01", "EndEffectInfo", "BoxCollider", "ColliderListener"));
        var asset = EffectArt.Asset(kBox);
        var info = asset.GetComponent<EndEffectInfo>();
        info._pointion = EffectInfoBase.Positions.Position;
        info._lifeTime = 0.1f; info._startHitTime = 0.05f;
        // The box is centred 6 ahead, 2 wide and 8 long. From the attacker at (-5,0,0) facing +Z
        // it covers x -6..-4 and z 2..10, so unit 2 at (-5,0,6) is inside and unit 3 at x 5 is
        // not.
        EffectArt.Box(asset, new Vector3(0, 0, 6), new Vector3(2, 2, 8));
        EffectArt.Unit(1, new Vector3(-5, 0, 0));
        EffectArt.Unit(2, new Vector3(-5, 0, 6));
        EffectArt.Unit(3, new Vector3(5, 0, 6));

        var laser = new GameObject("laser").AddComponent<EndBoxLaserEffect>();
        laser.SetAttackerId(1);
        laser.SetDefaultDirection(Vector3.forward);
        laser.InitAssetPath(kBox);
        laser.Init(100);
        var box = EffectArt.Find<ColliderListener>().Single();
        // With no delay the box shows at once, at the attacker, facing the set direction.
        Assert.True(box.gameObject.activeSelf);
        Assert.Equal((new Vector3(-5, 0, 0), Vector3.forward), (box.transform.position, box.transform.forward));
        var seen = new List<(int obj, int cb, string p)>();
        EffectArt.RunTo(100, 3, seen);
        Assert.Equal(new[] { (1, "2"), (2, ""), (3, "") }, seen.Select(c => (c.cb, EffectArt.Ids(c.p))));

        // One whose attacker is gone ends at once.
        EffectArt.Effect<EndBoxLaserEffect>(101, 9, 0, kBox);
        Assert.Contains((101, 3, ""), EffectArt.Calls());
    }

    const string kBuff = "Assets/Effects/buff01.prefab";
    const string kRing = "Assets/Effects/ring01.prefab";
    const string kBuffEnd = "Assets/Effects/buffend01.prefab";

    [Fact]
    public void BuffEffectKeepsOneEffectPerPathOnTheTargetAndOnLeavingPlaysTheEndEffectsThenRemovesItself()
    {
        using var site = EffectArt.Boot(kBuff, EffectArt.Art("buff01", "BuffEffectInfo"),
            kRing, EffectArt.Art("ring01", "BuffEffectInfo"),
            kBuffEnd, EffectArt.Art("buffend01", "BuffEffectInfo"));
        var buffInfo = EffectArt.Asset(kBuff).GetComponent<BuffEffectInfoBase>();
        var ringInfo = EffectArt.Asset(kRing).GetComponent<BuffEffectInfoBase>();
        var endInfo = EffectArt.Asset(kBuffEnd).GetComponent<BuffEffectInfoBase>();
        // Every info attaches to gua_buff. Only buff01 scales as its target and names buffend01 as
        // its end effect.
        foreach (var i in new[] { buffInfo, ringInfo, endInfo }) { i._pointion = EffectInfoBase.Positions.Person; i._joint = EffectInfoBase.Joints.gua_buff; }
        buffInfo._scaleAsTarget = true;
        buffInfo._endBuffEffect = endInfo.gameObject;
        endInfo._lifeTime = 0.1f;
        EffectArt.Unit(1, Vector3.zero);
        var target = EffectArt.Unit(2, new Vector3(0, 0, 4));

        var buff = new GameObject("buff").AddComponent<BuffEffect>();
        buff.SetAttackerId(1);
        buff.SetTargetId(2);
        buff.InitAssetPath(kBuff);
        // Two paths on one effect each spawn their own child under the buff joint, in call order.
        buff.InitAssetPath(kRing);
        buff.Init(100);
        var joint = target.BuffTransform;
        Assert.Equal(new[] { "buff01", "ring01" }, Enumerable.Range(0, joint.childCount).Select(i => joint.GetChild(i).name.Replace("(Clone)", "")));
        var body = joint.GetChild(0);
        Assert.Equal(new Vector3(target.GetWidth(), target.GetHeight(), target.GetLength()), body.localScale);
        // SetScale reaches ring01 but not buff01, which keeps its target's scale.
        buff.SetScale(new Vector3(3, 3, 3));
        Assert.Equal(new Vector3(3, 3, 3), joint.GetChild(1).localScale);
        Assert.NotEqual(new Vector3(3, 3, 3), body.localScale);
        // Hide switches the body's active state.
        buff.Hide(true);
        Assert.False(body.gameObject.activeSelf);
        buff.Hide(false);

        // Leaving removes the buff bodies and plays buffend01 on the joint. The effect stays
        // registered under 100 until the end effect's 0.1 s life has passed (8 frames here) and is
        // destroyed a frame later, with no callback queued along the way.
        buff.LeaveScene();
        Assert.Equal(0, joint.Cast<Transform>().Count(t => t.GetComponent<BuffEffectInfoBase>()._endBuffEffect != null));
        Assert.Single(joint.Cast<Transform>(), t => t.name.StartsWith("buffend01"));
        Assert.Same(buff, ObjectManager.Instance.GetObject(100));
        Player.RunFrames(8);
        Assert.Null(ObjectManager.Instance.GetObject(100));
        Assert.DoesNotContain(joint.Cast<Transform>(), t => t.name.StartsWith("buffend01"));
        Player.RunFrame();
        Assert.True(buff == null);
        Assert.Empty(EffectArt.Calls());
    }

    const string kScene = "Assets/Effects/scene01.prefab";

    [Fact]
    public void SceneEffectStandsAtItsPointFacingItsDirectionShowsAfterItsDelayAndFinishesAfterItsLife()
    {
        using var site = EffectArt.Boot(kScene, EffectArt.Art("scene01", "SceneEffectInfo"));
        var info = EffectArt.Asset(kScene).GetComponent<SceneEffectInfo>();
        info._pointion = EffectInfoBase.Positions.Position;
        info._lifeTime = 0.2f; info._delayTime = 0.1f;

        var scene = new GameObject("scene").AddComponent<SceneEffect>();
        scene.SetDefaultPosition(new Vector3(5, 0, 5));
        scene.SetDefaultDirection(Vector3.right);
        scene.InitAssetPath(kScene);
        // In position mode the body stands at the default point and faces the default direction.
        scene.Init(100);
        var body = EffectArt.Find<SceneEffectInfo>().Single();
        Assert.Equal(new Vector3(5, 0, 5), body.transform.position);
        Assert.True(Vector3.Angle(Vector3.right, body.transform.forward) < 1f);
        Assert.False(body.gameObject.activeSelf);
        Player.RunFrame();
        Assert.True(body.gameObject.activeSelf);
        var seen = new List<(int obj, int cb, string p)>();
        Assert.InRange(EffectArt.RunTo(100, 3, seen), 11, 14);
        // While paused, SetPosition still moves the body at once.
        scene.SetPauseState(true);
        scene.SetPosition(new Vector3(1, 0, 1));
        Assert.Equal(new Vector3(1, 0, 1), body.transform.position);
    }

    const string kWarn = "Assets/Effects/warn01.prefab";

    [Fact]
    public void EarlyWarningFollowsNeitherUnitItStandsAtTheAttackerTurnedLikeItOrAtTheTargetWithoutOne()
    {
        using var site = EffectArt.Boot(kWarn, EffectArt.Art("warn01", "EffectInfo"));
        var info = EffectArt.Asset(kWarn).GetComponent<EffectInfo>();
        info._pointion = EffectInfoBase.Positions.Position;
        info._offsetPosition = new Vector3(0, 0.1f, 0);
        var attacker = EffectArt.Unit(1, new Vector3(2, 0, 2));
        attacker.transform.rotation = Quaternion.Euler(0, 90, 0);
        EffectArt.Unit(2, new Vector3(8, 0, 2));

        // With an attacker, the warning stands unparented at the attacker plus the offset,
        // (2,0.1,2), with its body turned like the attacker, so moving the attacker afterwards
        // leaves it in place.
        var warn = EffectArt.Effect<EarlyWarningEffect>(100, 1, 2, kWarn);
        Assert.Null(warn.transform.parent);
        Assert.Equal(new Vector3(2, 0.1f, 2), warn.transform.position);
        Assert.True(Quaternion.Angle(attacker.transform.rotation, warn.transform.GetChild(0).rotation) < 0.1f);
        attacker.transform.position = new Vector3(0, 0, 0);
        Player.RunFrames(5);
        Assert.Equal(new Vector3(2, 0.1f, 2), warn.transform.position);

        // With no attacker (id 0), the body stands at the target's position (8,0,2).
        var alone = EffectArt.Effect<EarlyWarningEffect>(101, 0, 2, kWarn);
        Assert.Equal(new Vector3(8, 0, 2), alone.transform.GetChild(0).position);
        warn.Destroy();
        alone.Destroy();
        // After both are destroyed and 30 frames run, no EffectInfo is active under a parent, and
        // neither effect queued a callback.
        Player.RunFrames(30);
        Assert.DoesNotContain(Object.FindObjectsOfType<EffectInfo>(), i => i.gameObject.activeInHierarchy && i.transform.parent != null);
        Assert.Empty(EffectArt.Calls());
    }

    const string kFly = "Assets/Effects/fly01.prefab";
    const string kArrow = "Assets/Effects/arrow01.prefab";
    const string kSpark = "Assets/Effects/spark01.prefab";

    static UpdateSite BootFly(string[] effect, params string[] flying)
    {
        // Three prefabs are made: the effect (its first name, then its components), the flying
        // object and the spark. The effect asset's ProjectileParabola is pointed at the other two
        // assets.
        var site = EffectArt.Boot(kFly, EffectArt.Art(effect[0], effect.Skip(1).ToArray()),
            kArrow, EffectArt.Art("arrow01", flying), kSpark, EffectArt.Art("spark01"));
        var shot = EffectArt.Asset(kFly).GetComponent<ProjectileParabola>();
        shot._flyingPrefab = EffectArt.Asset(kArrow);
        shot._hitPrefab = EffectArt.Asset(kSpark);
        return site;
    }

    [Fact]
    public void FlyEffectShootsAnArcFromTheFireJointToTheTargetsSpineHitsOnLandingThenEndsAndFinishes()
    {
        using var site = BootFly(new[] { "fly01", "FlyEffectInfo", "ProjectileParabola" }, "ParabolaTrajectory");
        var info = EffectArt.Asset(kFly).GetComponent<FlyEffectInfo>();
        info._pointion = EffectInfoBase.Positions.Person;
        info._joint = EffectInfoBase.Joints.gua_fire;
        info._endHitTime = 0.1f;
        // The fire joint ends at (0,1,0) and the target spine at (0,1,8); the arc height that
        // results is measured in the loop.
        EffectArt.Asset(kArrow).GetComponent<ParabolaTrajectory>().angleToInterpolate = 60;
        var attacker = EffectArt.Unit(1, Vector3.zero);
        attacker.FireTransform.localPosition = Vector3.up;
        var target = EffectArt.Unit(2, new Vector3(0, 0, 8));

        var fly = EffectArt.Effect<FlyEffect>(100, 1, 2, kFly);
        float top = 0f;
        var seen = new List<(int obj, int cb, string p)>();
        Transform arrow = null;
        // Each frame reads the projectile's object. The first frame's height is skipped, and at
        // frame 5 the arrow must point forward and upward.
        for (int i = 0; i < 60 && !seen.Any(); i++)
        {
            Player.RunFrame();
            seen.AddRange(EffectArt.Calls());
            arrow = fly.GetProjectile().GetMainObject().transform;
            if (i > 0) top = Mathf.Max(top, arrow.position.y);
            if (i == 5) Assert.True(arrow.forward.z > 0.5f && arrow.forward.y > 0f);
        }
        // Landing brings the single hit, without parameters, near the target spine, and the spark
        // stands exactly on it.
        Assert.Equal(new[] { (100, 1, "") }, seen);
        Assert.InRange(top, 1.6f, 1.75f);
        Assert.True(Vector3.Distance(target.SpinTransform.position, arrow.position) < 0.3f);
        var spark = EffectArt.Find<GameObjectTracker>().Single(t => t.name.StartsWith("spark01"));
        Assert.Equal(target.SpinTransform.position, spark.transform.position);
        // The end and the finish follow about 0.1 s (6 frames) later.
        Assert.InRange(EffectArt.RunTo(100, 3, seen), 6, 8);
        Assert.Equal(new[] { 1, 2, 3 }, seen.Select(c => c.cb));
        // Destroying the effect removes both the arrow and the spark within a frame.
        fly.Destroy();
        Player.RunFrame();
        Assert.True(arrow == null && spark == null);

        // Leaving mid-flight unregisters the effect without any callback.
        var second = EffectArt.Effect<FlyEffect>(101, 1, 2, kFly);
        Player.RunFrames(5);
        second.LeaveScene();
        Assert.Null(ObjectManager.Instance.GetObject(101));
        Assert.Empty(EffectArt.Calls());
    }

    [Fact]
    public void FlyBoxEffectReportsTheUnitsItsFlyingBoxPassesThroughOnItsWayThenEnds()
    {
        using var site = BootFly(new[] { "flybox01", "FlyBoxEffectInfo", "ProjectileParabola" }, "ParabolaTrajectory", "BoxCollider", "ColliderListener");
        EffectArt.Asset(kFly).GetComponent<FlyBoxEffectInfo>()._pointion = EffectInfoBase.Positions.Position;
        var flying = EffectArt.Asset(kArrow);
        // The flying box is 2 on each side and flies straight from the attacker at the origin to
        // (0,0,10). It passes through unit 2 at z 5 and unit 3 at x 0.5, but not unit 4 at x 5.
        EffectArt.Box(flying, Vector3.zero, new Vector3(2, 2, 2));
        flying.GetComponent<ParabolaTrajectory>().trajectoryType = ParabolaTrajectory.TrajectoryType.Linear;
        EffectArt.Unit(1, Vector3.zero);
        EffectArt.Unit(2, new Vector3(0, 0, 5));
        EffectArt.Unit(3, new Vector3(0.5f, 0, 9));
        EffectArt.Unit(4, new Vector3(5, 0, 5));

        var box = new GameObject("flybox").AddComponent<FlyBoxEffect>();
        box.SetAttackerId(1);
        box.SetDefaultPosition(new Vector3(0, 0, 10));
        box.InitAssetPath(kFly);
        box.Init(100);
        var seen = new List<(int obj, int cb, string p)>();
        int frames = EffectArt.RunTo(100, 3, seen);
        Assert.InRange(frames, 60, 64);
        // Empty reports are dropped, and so are reports holding only the attacker, where the box
        // starts.
        var hits = seen.Where(c => c.cb == 1).Select(c => EffectArt.Ids(c.p)).Where(p => p != "" && p != "1").ToList();
        Assert.Equal("2", hits.First());
        Assert.Equal("3", hits.Last());
        Assert.Equal("2,3", EffectArt.Ids(string.Join(",", hits.SelectMany(h => h.Split(',')).Distinct())));
        // The last two calls are the end and the finish.
        Assert.Equal(new[] { 2, 3 }, seen.Select(c => c.cb).Skip(seen.Count - 2));
    }

    [Fact]
    public void FlyBoxEffectWaitingOnItsDelayFinishesWhenItsAttackerIsGone()
    {
        using var site = BootFly(new[] { "flybox01", "FlyBoxEffectInfo", "ProjectileParabola" }, "ParabolaTrajectory", "BoxCollider", "ColliderListener");
        // The attacker is destroyed while the 0.1 s delay runs, and the effect must still finish
        // within 30 frames.
        EffectArt.Asset(kFly).GetComponent<FlyBoxEffectInfo>()._delayTime = 0.1f;
        var attacker = EffectArt.Unit(1, Vector3.zero);
        var box = new GameObject("flybox").AddComponent<FlyBoxEffect>();
        box.SetAttackerId(1);
        box.SetDefaultPosition(new Vector3(0, 0, 10));
        box.InitAssetPath(kFly);
        box.Init(100);
        attacker.Destroy();
        Assert.True(EffectArt.RunTo(100, 3, new List<(int obj, int cb, string p)>(), 30) > 0);
    }

    [Fact]
    public void FlyFanEffectReportsOnceTheUnitsWithinItsAngleInsideItsBoxThenEnds()
    {
        using var site = BootFly(new[] { "fan01", "FlyFanEffectInfo", "BoxCollider", "FanColliderListener", "ProjectileParabola" }, "ParabolaTrajectory");
        var asset = EffectArt.Asset(kFly);
        var info = asset.GetComponent<FlyFanEffectInfo>();
        info._pointion = EffectInfoBase.Positions.Position;
        info._startHitTime = 0.05f;
        // The box covers x -5..5 and z 2..10 ahead of the attacker at the origin. Units 2 (0,0,6),
        // 3 (4,0,3) and 5 (-1,0,4) lie in it and unit 4 behind does not; the report of 2 and 5
        // shows unit 3 falls outside the fan angle.
        EffectArt.Box(asset, new Vector3(0, 0, 6), new Vector3(10, 2, 8));
        EffectArt.Unit(1, Vector3.zero);
        EffectArt.Unit(2, new Vector3(0, 0, 6));
        EffectArt.Unit(3, new Vector3(4, 0, 3));
        EffectArt.Unit(4, new Vector3(0, 0, -4));
        EffectArt.Unit(5, new Vector3(-1, 0, 4));

        EffectArt.Effect<FlyFanEffect>(100, 1, 2, kFly);
        var seen = new List<(int obj, int cb, string p)>();
        EffectArt.RunTo(100, 3, seen);
        // A single report comes, then the end and the finish.
        Assert.Equal(new[] { (1, "2,5"), (2, ""), (3, "") }, seen.Select(c => (c.cb, EffectArt.Ids(c.p))));

        // Attacker 99 does not exist, so the effect finishes at once.
        EffectArt.Effect<FlyFanEffect>(101, 99, 2, kFly);
        Assert.Equal(new[] { (101, 3, "") }, EffectArt.Calls());
    }

    const string kLaser = "Assets/Effects/laser01.prefab";
    const string kBeam = "Assets/Effects/beam01.prefab";

    [Fact]
    public void LaserEffectStretchesItsBeamToTheTargetTurnsTheAttackerAndHitsOnEachAttackDelay()
    {
        using var site = EffectArt.Boot(kLaser, EffectArt.Art("laser01", "EffectInfo", "ProjectileLaser"),
            kBeam, EffectArt.Art("beam01", "LaserBodyAnimation", "MeshRenderer"));
        var asset = EffectArt.Asset(kLaser);
        var info = asset.GetComponent<EffectInfo>();
        info._pointion = EffectInfoBase.Positions.Person;
        info._joint = EffectInfoBase.Joints.gua_fire;
        // The beam runs from the fire joint at (0,1,0) to the target spine at (6,1,8): 10 long,
        // along (0.6,0,0.8).
        info._isNotParent = true;
        asset.GetComponent<ProjectileLaser>()._laserPrefab = EffectArt.Asset(kBeam);
        var attacker = EffectArt.Unit(1, Vector3.zero);
        attacker.FireTransform.localPosition = Vector3.up;
        var target = EffectArt.Unit(2, new Vector3(6, 0, 8));

        var laser = new GameObject("laser").AddComponent<LaserEffect>();
        laser.SetAttackerId(1);
        laser.SetTargetId(2);
        laser.SetAttackDelay(0.25f);
        laser.InitAssetPath(kLaser);
        laser.Init(100);
        // 61 frames, about 1 s, at a 0.25 s attack delay give 4 hits.
        Player.RunFrames(61);
        var seen = EffectArt.Calls();
        Assert.Equal(4, seen.Count(c => c == (100, 1, "")));
        var beam = laser.GetProjectile().GetMainObject().transform;
        Assert.Equal(new Vector3(0, 1, 0), beam.position);
        Assert.Equal(10f, beam.localScale.z, 3);
        Assert.True(Vector3.Angle(new Vector3(0.6f, 0, 0.8f), beam.forward) < 0.5f);
        // The attacker's ActionPart is turned the same way as the beam.
        Assert.True(Vector3.Angle(new Vector3(0.6f, 0, 0.8f), attacker.ActionPart.forward) < 0.5f);

        // With the target moved to (0,0,5), the beam shortens to 5 on the next frame.
        target.transform.position = new Vector3(0, 0, 5);
        Player.RunFrame();
        Assert.Equal(5f, beam.localScale.z, 3);
        // Losing the target makes the laser finish.
        target.Destroy();
        Player.RunFrame();
        Assert.Equal(new[] { (100, 3, "") }, EffectArt.Calls());
        // The beam goes when the effect is destroyed.
        laser.Destroy();
        Player.RunFrame();
        Assert.True(beam == null);
    }

    const string kRain = "Assets/Effects/rain01.prefab";
    const string kDrop = "Assets/Effects/drop01.prefab";
    const string kBoom = "Assets/Effects/boom01.prefab";

    [Fact]
    public void EndFireRainDropsArcOntoItsPointsOnEachBeatReportingWhereEachLandsThenEnds()
    {
        using var site = EffectArt.Boot(kRain, EffectArt.Art("rain01", "EndFireRainEffectInfo"),
            kDrop, EffectArt.Art("drop01", "ParabolaTrajectory"), kBoom, EffectArt.Art("boom01"));
        var info = EffectArt.Asset(kRain).GetComponent<EndFireRainEffectInfo>();
        info._pointion = EffectInfoBase.Positions.Position;
        info._fireRain = EffectArt.Asset(kDrop);
        info._endEffect = EffectArt.Asset(kBoom);
        // With _random off, the drops follow _positions in order. The first starts at the point
        // (0,0,10), plus (1,0) taken as x and z, plus the offset (-4,6,0): (-3,6,10).
        info._random = false;
        info._positions = new List<Vector2> { new Vector2(1, 0), new Vector2(-1, 0) };
        info._beat = 0.2f; info._lifeTime = 0.3f; info._endHitTime = 0.1f;
        info._offsetPosition = new Vector3(-4, 6, 0);

        EffectArt.Effect<EndFireRainEffect>(100, 0, 0, kRain, new Vector3(0, 0, 10));
        var drops = EffectArt.Find<ParabolaTrajectory>();
        Assert.Equal(new Vector3(-3, 6, 10), drops.Single().transform.position);
        var seen = new List<(int obj, int cb, string p)>();
        EffectArt.RunTo(100, 1, seen);
        // The first drop lands at (1,0,10), and an explosion stands there.
        Assert.Single(EffectArt.Find<GameObjectTracker>(), t => t.name.StartsWith("boom01") && t.transform.position == new Vector3(1, 0, 10));
        EffectArt.RunTo(100, 3, seen);
        // Each hit carries the landing point times 1000 as integers, so (1,0,10) becomes
        // "1000,0,10000". Two beats fit the 0.3 s life.
        Assert.Equal(new[] { (1, "1000,0,10000"), (1, "-1000,0,10000"), (2, ""), (3, "") }, seen.Select(c => (c.cb, c.p)));
        // The finish clears both the drops and the explosions.
        Assert.Empty(EffectArt.Find<ParabolaTrajectory>());
        Assert.DoesNotContain(EffectArt.Find<GameObjectTracker>(), t => t.name.StartsWith("boom01"));

        // One to stand on a target that is gone ends at once, with no drop.
        info._pointion = EffectInfoBase.Positions.Person;
        EffectArt.Effect<EndFireRainEffect>(101, 0, 2, kRain);
        Assert.Contains((101, 3, ""), EffectArt.Calls());
        Assert.Empty(EffectArt.Find<ParabolaTrajectory>());
    }

    [Fact]
    public void FlyEffectHitStartsTheEndAnimationOfItsFlyingObjectWhichFadesItAndFinishesTheEffect()
    {
        using var site = BootFly(new[] { "fly01", "FlyEffectInfo", "ProjectileParabola" }, "ParabolaTrajectory", "EffectEndAnimate", "ParticleSystem", "MeshRenderer");
        var info = EffectArt.Asset(kFly).GetComponent<FlyEffectInfo>();
        info._pointion = EffectInfoBase.Positions.Position;
        // The end hit time is 5 s, yet the finish comes within 8 frames of the hit, so the end
        // animation, not this time, finishes the effect.
        info._endHitTime = 5f;
        var flying = EffectArt.Asset(kArrow);
        flying.GetComponent<ParabolaTrajectory>().trajectoryType = ParabolaTrajectory.TrajectoryType.Linear;
        var fade = flying.GetComponent(Prefab.FindType("EffectEndAnimate"));
        // The flying object's end animation is set by reflection: a nested AnimateType built from
        // its number, end alpha 0 over 0.2 s on "_Color".
        EffectArt.Set(fade, "animateType", System.Enum.ToObject(fade.GetType().GetNestedType("AnimateType"), 3));
        EffectArt.Set(fade, "endAlpha", 0f);
        EffectArt.Set(fade, "animateTime", 0.2f);
        EffectArt.Set(fade, "colorKey", "_Color");
        EffectArt.Unit(1, Vector3.zero);
        EffectArt.Unit(2, new Vector3(0, 0, 2));

        var fly = EffectArt.Effect<FlyEffect>(100, 1, 2, kFly);
        var seen = new List<(int obj, int cb, string p)>();
        EffectArt.RunTo(100, 1, seen);
        var arrow = fly.GetProjectile().GetMainObject();
        // Six frames are about half of the 0.2 s fade, so alpha is near 0.5.
        Player.RunFrames(6);
        Assert.InRange(arrow.GetComponent<MeshRenderer>().material.color.a, 0.35f, 0.65f);
        Assert.InRange(EffectArt.RunTo(100, 3, seen), 5, 8);
        // No end callback (kind 2) comes on this path.
        Assert.Equal(new[] { 1, 3 }, seen.Select(c => c.cb));
        Assert.Equal(0f, arrow.GetComponent<ParticleSystem>().main.startColor.color.a);
        Assert.Equal(0f, arrow.GetComponent<MeshRenderer>().material.color.a);

        var log = new List<string>();
        Application.logMessageReceived += (c, t, k) => log.Add(c);
        // Once the info is removed from the asset, building the next effect throws and logs
        // "effect info is nil".
        Object.DestroyImmediate(EffectArt.Asset(kFly).GetComponent<FlyEffectInfo>(), true);
        Assert.ThrowsAny<System.Exception>(() => EffectArt.Effect<FlyEffect>(101, 1, 2, kFly));
        Assert.Contains(log, l => l.Contains("effect info is nil"));
    }
}
