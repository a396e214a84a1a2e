/*
 * Puts battle units (Soldier, Hero, Worker, Other and Boss) through a booted game whose art comes
 * from bundles described as JSON trees of names, component types and children. The tests check
 * movement, animation callbacks, head-bar UI, materials, death and removal frame by frame.
 * BootBattle appends the soldier and HP-bar pairs to any path/description pairs a test passes.
 * BattleSite.Boot turns each pair into one bundle, boots, and empties the object and callback
 * registries. Actions provides the animator controller whose attack clip fires the hit event.
 */
using System.Collections.Generic;
using System.Linq;
using Lannotro.Q5.Base;
using Lannotro.Q5.Battle;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

public class BattleUnitTests
{
    /// <summary>
    /// The soldier prefab's path. BootBattle always publishes its description, and Worker, Other
    /// and Boss reuse it as their model.
    /// </summary>
    const string kSoldier = "Assets/Prefabs/soldier/s101/s101.prefab";
    /// <summary>
    /// The HP-bar prefab's path. Head-bar assertions find its images and texts by the names in its
    /// description.
    /// </summary>
    const string kHpBar = "Assets/UI/blood/prefab/HpBar.prefab";

    /// <summary>
    /// The caller's pairs come first and the two fixed pairs follow, so the array stays in path,
    /// description order as long as each caller passes whole pairs.
    /// </summary>
    static UpdateSite BootBattle(params string[] art)
    {
        return BattleSite.Boot(art.Concat(new[] { kSoldier, "{\"name\":\"s101\",\"components\":[\"Animator\",\"CapsuleCollider\"],\"children\":[" +
            "{\"name\":\"body\",\"components\":[\"SkinnedMeshRenderer\"]},{\"name\":\"gua_hp\"}," +
            "{\"name\":\"buffs\",\"children\":[{\"name\":\"gua_buff\"},{\"name\":\"gua_buff_ring\"},{\"name\":\"cape\"}]}]}",
            kHpBar, "{\"name\":\"HpBar\",\"children\":[{\"name\":\"ImgC_Blood\",\"components\":[\"Image\",\"UISpriteChange\"]}," +
            "{\"name\":\"ImgC_BloodLightColor\",\"components\":[\"Image\",\"UISpriteChange\"]},{\"name\":\"ImgC_BloodDeepColor\",\"components\":[\"Image\",\"UISpriteChange\"]}," +
            "{\"name\":\"ImgC_Mp\",\"components\":[\"Image\"]},{\"name\":\"TxtC_Name\",\"components\":[\"Text\"]}," +
            "{\"name\":\"TxtC_Level\",\"components\":[\"Text\"]},{\"name\":\"TxtC_BloodText\",\"components\":[\"Text\"]},{\"name\":\"Nego_Order\"}]}" }).ToArray());
    }

    /// <summary>
    /// Looping stand and run, a one-second attack firing AnimationPlayer.kHitEventName at 0.4 s,
    /// and a 0.8 s die whose length GetActionLength returns later.
    /// </summary>
    static RuntimeAnimatorController Actions()
    {
        var ctrl = new RuntimeAnimatorController();
        ctrl.AddState(new AnimationClip { name = "stand", length = 1f, wrapMode = WrapMode.Loop });
        ctrl.AddState(new AnimationClip { name = "run", length = 0.5f, wrapMode = WrapMode.Loop });
        var attack = new AnimationClip { name = "attack", length = 1f };
        attack.AddEvent(new AnimationEvent { time = 0.4f, functionName = AnimationPlayer.kHitEventName });
        ctrl.AddState(attack);
        ctrl.AddState(new AnimationClip { name = "die", length = 0.8f });
        return ctrl;
    }

    /// <summary>
    /// Adds T to a new bare object; the model is loaded later through InitAssetPath and Init.
    /// </summary>
    static T Unit<T>(string name) where T : Character
    {
        return new GameObject(name).AddComponent<T>();
    }

    static GameObject Canvas() { return new GameObject("Canvas"); }

    [Fact]
    public void SoldierWalksToAPointRunningThenAttacksReportingHitAndEnd()
    {
        using var site = BootBattle();
        var soldier = Unit<Soldier>("soldier");
        soldier.InitAssetPath(kSoldier);
        soldier.Init(501);
        soldier.GetComponentInChildren<Animator>().runtimeAnimatorController = Actions();
        soldier.SetSpeed(6f);
        soldier.InitNavMeshAgent((int)ObjectLocationType.Land);
        Assert.Same(soldier, ObjectManager.Instance.GetObject(501));

        // Goto plays run, and for a unit speed of 6 the animator speed reads 2. The soldier must
        // come within the 0.5 stop distance of (4, 0, 3) inside 120 frames while facing mostly
        // along +x.
        soldier.Goto(new Vector3(4, 0, 3), 0.5f);
        Player.RunFrame();
        Assert.True(soldier.IsPlaying(AnimationID.run));
        Assert.Equal(2f, soldier.GetComponentInChildren<Animator>().speed);
        Assert.True(Player.RunUntil(() => Vector3.Distance(soldier.GetPosition(), new Vector3(4, 0, 3)) <= 0.5f + 1e-4f, 120));
        Assert.True(soldier.transform.forward.x > 0.7f);

        soldier.SetAnimationSpeed(1f);
        // At animation speed 1, the hit event at 0.4 s reports callback 1 with parameter 77
        // between frames 20 and 30, and the end of the clip reports callback 2 within 35 more
        // frames. Each read finds a single entry, so reading the list also empties it.
        soldier.PlayAnimation(AnimationID.attack, true, 77);
        Player.RunFrames(20);
        Assert.Empty(CallbackManager.instance.GetCallBackList());
        Player.RunFrames(10);
        var hit = CallbackManager.instance.GetCallBackList().Single();
        Assert.Equal((501, 1, 77), (hit.objectId, hit.callbackId, hit.parameters[0]));
        Player.RunFrames(35);
        var end = CallbackManager.instance.GetCallBackList().Single();
        Assert.Equal((501, 2, 77), (end.objectId, end.callbackId, end.parameters[0]));
        Assert.Equal(0.8f, soldier.GetActionLength((int)AnimationID.die));
    }

    [Fact]
    public void SoldierHeadBarBuffsDeathAndTomb()
    {
        using var site = BootBattle("Assets/Prefabs/others/tomb.prefab", "{\"name\":\"tomb\",\"components\":[\"MeshFilter\",\"MeshRenderer\"]}",
            "Assets/Materials/ghost.mat", "null");
        var soldier = Unit<Soldier>("soldier");
        soldier.InitAssetPath(kSoldier);
        soldier.Init(502);
        soldier.InitUI(kHpBar, Canvas(), Camera.main, null);
        // SetHpPercent(0.25) fills ImgC_Blood to 0.25, and the bar's UIFollowTarget tracks
        // HpTransform.
        soldier.SetHpPercent(0.25f);
        GameObject top = soldier.GetTopUIObj();
        Assert.True(top.activeSelf);
        Assert.Equal(0.25f, top.GetComponentsInChildren<Image>(true).First(i => i.name == "ImgC_Blood").fillAmount);
        Assert.Same(soldier.HpTransform, top.GetComponent<UIFollowTarget>().targetTran);

        // Only the gua_ buff children are hidden; cape stays shown.
        soldier.SetEffectState(false);
        Transform buffs = soldier.transform.GetComponentsInChildren<Transform>(true).First(t => t.name == "buffs");
        Assert.False(buffs.Find("gua_buff").gameObject.activeSelf);
        Assert.False(buffs.Find("gua_buff_ring").gameObject.activeSelf);
        Assert.True(buffs.Find("cape").gameObject.activeSelf);

        // Dead drops the head bar after a frame and hides the animator's object. ShowTomb then
        // places a tomb mesh at height 0.5, and the ghost material leaves it a single material.
        soldier.Dead();
        Player.RunFrame();
        Assert.Null(soldier.GetTopUIObj());
        Assert.False(soldier.GetComponentInChildren<Animator>(true).gameObject.activeSelf);
        soldier.ShowTomb(0.5f, "Assets/Prefabs/others/tomb.prefab");
        var tomb = soldier.GetComponentInChildren<MeshRenderer>();
        Assert.Equal(0.5f, tomb.transform.position.y);
        soldier.ChangeMaterialsUseOldMainTexture("Assets/Materials/ghost.mat");
        Assert.Single(tomb.sharedMaterials);

        // Destroy unregisters id 502 at once, but the object compares equal to null only after a
        // frame.
        soldier.Destroy();
        Assert.Null(ObjectManager.Instance.GetObject(502));
        Player.RunFrame();
        Assert.True(soldier == null);
    }

    [Fact]
    public void HeroOfThreePartsWalksWithItsBarManaAndBodyMaterials()
    {
        using var site = BootBattle("Assets/Prefabs/hero/h1_body.prefab", "{\"name\":\"h1_body\",\"components\":[\"Animator\",\"CapsuleCollider\"],\"children\":[" +
            "{\"name\":\"body\",\"components\":[\"SkinnedMeshRenderer\"]},{\"name\":\"gua_hp\"}]}",
            "Assets/Prefabs/hero/h1_hair.prefab", "{\"name\":\"h1_hair\",\"children\":[{\"name\":\"hair\",\"components\":[\"SkinnedMeshRenderer\"]}]}",
            "Assets/Materials/gold.mat", "null");
        var hero = Unit<Hero>("hero");
        hero.InitAssetPath("Assets/Prefabs/hero/h1_body.prefab");
        hero.InitAssetPath("Assets/Prefabs/hero/h1_hair.prefab");
        // The empty path adds no part, so body and hair are merged into one render_mesh with two
        // submeshes and two materials, leaving one enabled SkinnedMeshRenderer.
        hero.InitAssetPath(string.Empty);
        hero.Init(701);
        hero.GetComponentInChildren<Animator>().runtimeAnimatorController = Actions();
        Transform render = hero.transform.GetComponentsInChildren<Transform>().Single(t => t.name == "render_mesh");
        Assert.Equal(2, hero.GetMaterials().Length);
        Assert.Equal(2, render.GetComponent<SkinnedMeshRenderer>().sharedMesh.subMeshCount);
        Assert.Equal(1, hero.transform.GetComponentsInChildren<SkinnedMeshRenderer>().Count(r => r.enabled));

        hero.ChangeBodyMaterial(1, "Assets/Materials/gold.mat");
        Assert.Equal("gold", render.GetComponent<SkinnedMeshRenderer>().sharedMaterials[1].name);
        // RecoverBodyMaterial puts back the material that slot 1 held before gold.
        hero.RecoverBodyMaterial(1);
        Assert.NotEqual("gold", render.GetComponent<SkinnedMeshRenderer>().sharedMaterials[1].name);

        hero.SetName("Arthur");
        hero.InitUI(kHpBar, Canvas(), Camera.main, null);
        // Mana fills at 5 a second toward 10. Sixty frames later it reads about 5 and the ImgC_Mp
        // fill about 0.5, about one second's worth.
        hero.SetMaxMp(10f);
        hero.SetMpSpeed(5f);
        hero.SetAutoAddMpState(true);
        Assert.Equal("Arthur", hero.GetTopUIObj().GetComponentsInChildren<Text>(true).Single(t => t.name == "TxtC_Name").text);

        hero.SetSpeed(3f);
        hero.InitNavMeshAgent((int)ObjectLocationType.Land);
        hero.Goto(new Vector3(-3, 0, 0), 0.1f);
        Player.RunFrames(60);
        Assert.Equal(5f, hero.GetCurMp(), 1);
        Assert.Equal(0.5f, hero.GetTopUIObj().GetComponentsInChildren<Image>(true).Single(i => i.name == "ImgC_Mp").fillAmount, 1);
        Assert.True(hero.IsPlaying(AnimationID.run));
        Assert.True(Vector3.Distance(hero.GetPosition(), new Vector3(-3, 0, 0)) <= 0.1f + 1e-4f);

        // Metamorphosing to the body alone rebuilds render_mesh once, now with a single material.
        hero.Metamorphose("Assets/Prefabs/hero/h1_body.prefab");
        Player.RunFrame();
        Assert.Single(hero.transform.GetComponentsInChildren<Transform>(), t => t.name == "render_mesh");
        Assert.Single(hero.GetMaterials());
    }

    [Fact]
    public void WorkerWalksFromItsFirstGotoAndOtherStaysOnDeath()
    {
        using var site = BootBattle("Assets/Materials/test.mat", "null");
        var worker = Unit<Worker>("worker");
        worker.InitAssetPath(kSoldier);
        worker.Init(801);
        // Its agent starts off; the first Goto turns it on.
        worker.Goto(new Vector3(2, 0, 0), 0f);
        // With stop distance 0 the worker ends exactly on (2, 0, 0).
        Player.RunFrames(60);
        Assert.Equal(new Vector3(2, 0, 0), worker.GetPosition());
        // Rotateto takes effect at once: 90 degrees about y points forward along +x.
        worker.Rotateto(Quaternion.Euler(0, 90, 0));
        Assert.Equal(1f, worker.transform.forward.x, 3);

        var other = Unit<Other>("other");
        other.InitAssetPath(kSoldier);
        other.Init(802);
        // Unlike Soldier, Other keeps its animator's object shown after Dead.
        other.Dead();
        Assert.True(other.GetComponentInChildren<Animator>().gameObject.activeSelf);

        // Set to the Soldier type with actionChangeMat true, the tool applies test.mat on the next
        // frame to Other but not to Worker.
        var tool = new GameObject("tool").AddComponent<TestChangeMat>();
        tool.ChangeType((int)TestChangeMat.ChangeTypes.Soldier);
        tool.matPath = "Assets/Materials/test.mat";
        tool.actionChangeMat = true;
        Player.RunFrame();
        Assert.Equal("test", other.GetComponentInChildren<SkinnedMeshRenderer>().sharedMaterial.name);
        Assert.NotEqual("test", worker.GetComponentInChildren<SkinnedMeshRenderer>().sharedMaterial.name);
    }

    [Fact]
    public void BossBarsCountDownBarByBar()
    {
        using var site = BootBattle();
        var boss = Unit<Boss>("boss");
        boss.InitAssetPath(kSoldier);
        boss.Init(901);
        // Each fill's colour schemes, as the bar's art holds them: one sprite per state.
        Sprite[] scheme = { UiBuilder.Sprite("red"), UiBuilder.Sprite("orange"), UiBuilder.Sprite("purple") };
        // The sprites are written onto the shared bar asset before InitUI, so the boss's bar
        // instance carries them.
        foreach (var change in EffectArt.Asset(kHpBar).GetComponentsInChildren<UISpriteChange>(true))
        {
            change.spriteNormal = scheme[0]; change.spriteHighLighted = scheme[1]; change.spritePress = scheme[2];
        }
        boss.InitUI(kHpBar, Canvas(), Camera.main, null);
        boss.InitMaxHpTimes(3000, 3, 3000f);
        Player.RunFrames(90);
        Text count = boss.GetTopUIObj().GetComponentsInChildren<Text>(true).Single(t => t.name == "TxtC_BloodText");
        Image front = boss.GetTopUIObj().GetComponentsInChildren<Image>(true).Single(i => i.name == "ImgC_Blood");
        Image light = boss.GetTopUIObj().GetComponentsInChildren<Image>(true).Single(i => i.name == "ImgC_BloodLightColor");
        Image deep = boss.GetTopUIObj().GetComponentsInChildren<Image>(true).Single(i => i.name == "ImgC_BloodDeepColor");
        // At full HP the count reads X3, the front shows the last scheme, and the deep layer shows
        // the one below it.
        Assert.Equal("X3", count.text);
        Assert.Equal((scheme[2], scheme[1]), (front.sprite, deep.sprite));

        // With three bars over 3000 HP, 1500 falls halfway through the second bar. The front fill
        // drops to 0.5 at once and takes that bar's scheme, and the deep layer takes the next one
        // down.
        boss.SetTargetHp(1500f);
        Assert.Equal(0.5f, front.fillAmount);
        Assert.Equal((scheme[1], scheme[0]), (front.sprite, deep.sprite));
        Player.RunFrame();
        Assert.Equal("X3", count.text);
        // The light layer trails above 0.5 in the old bar's scheme, and the count stays at X3
        // until it catches up, reading X2 with light at 0.5 after 120 frames.
        Assert.True(light.fillAmount > 0.5f);
        Assert.Equal(scheme[2], light.sprite);
        Player.RunFrames(120);
        Assert.Equal("X2", count.text);
        Assert.Equal(0.5f, light.fillAmount, 3);
        Assert.Equal(scheme[1], light.sprite);
    }
}

/// <summary>Boots the game against an update site whose bundles hold the given art (path, description pairs).</summary>
public static class BattleSite
{
    /// <summary>
    /// Each pair becomes its own bundle, named by the pair's start index (art0, art2, …), with the
    /// asset path lowercased. Build and Boot publish the site and start the game, and
    /// RunToResources runs it on from there. Clearing ObjectManager and reading the callback list,
    /// which empties it, leave no objects or callbacks from boot or an earlier test, so ids and
    /// Single() checks start from nothing.
    /// </summary>
    public static UpdateSite Boot(string[] art)
    {
        var site = new UpdateSite();
        for (int i = 0; i < art.Length; i += 2)
            site.AddBundle("assets/battle/art" + i + ".assetbundle", art[i].ToLowerInvariant(), art[i + 1]);
        site.Build();
        site.Boot();
        UpdateSite.RunToResources();
        ObjectManager.Instance.Clear();
        CallbackManager.instance.GetCallBackList();
        return site;
    }
}
