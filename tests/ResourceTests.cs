/*
 * Exercises the resource manager against a built update site. Each test adds bundles, builds and
 * boots the game, and runs it until resources are reached. It then spawns prefabs or raw assets
 * and checks which asset bundles Unity reports as loaded. SiteWithCharacter is the shared setup: a
 * character prefab bundle that depends on a shared bundle. LoadedBundles reads the loaded bundle
 * names back, so loading and unloading can be asserted by name.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Assert = Xunit.Assert;
using Xunit;

public class ResourceTests
{
    /// <summary>
    /// Spawn key for the character prefab. It is mixed case while the bundle entries are lower
    /// case, and the spawns below succeed with it, so path lookup does not depend on case.
    /// </summary>
    const string kChar = "Assets/Prefabs/Char/C1.prefab";

    static UpdateSite SiteWithCharacter()
    {
        var site = new UpdateSite();
        // The shared bundle holds a png whose content is the JSON literal null. It serves as the
        // dependency named by the last argument of the next call.
        site.AddBundle("assets/prefabs/char/shared.assetbundle", "assets/prefabs/char/shared.png", "null");
        // The prefab content is JSON for a root named C1 with a Transform and one child gua_head,
        // which the first test finds again on the clone. The trailing argument names
        // shared.assetbundle as the dependency.
        site.AddBundle("assets/prefabs/char/c1.assetbundle", "assets/prefabs/char/c1.prefab",
            "{ \"name\": \"C1\", \"components\": [\"UnityEngine.Transform\"], \"children\": [ { \"name\": \"gua_head\" } ] }", "assets/prefabs/char/shared.assetbundle");
        // Bundles must be added before Build writes the site. Boot and RunToResources then bring
        // the game far enough for every test to use ioo.resourceManager.
        site.Build();
        site.Boot();
        UpdateSite.RunToResources();
        return site;
    }

    /// <summary>
    /// Compares bundle names only, so assertions use names such as c1.assetbundle without any
    /// directory.
    /// </summary>
    static string[] LoadedBundles() { return AssetBundle.GetAllLoadedAssetBundles().Select(b => b.name).ToArray(); }

    [Fact]
    public void SpawnsFromABundleWithItsDependencyAndUnloadsTheBundlesOnceUnused()
    {
        using (SiteWithCharacter())
        {
            ResourceManager rm = ioo.resourceManager;
            GameObject go = rm.SpawnGameObject(kChar, new Vector3(1, 2, 3), Quaternion.identity);
            Assert.Equal("C1(Clone)", go.name);
            Assert.NotNull(go.transform.Find("gua_head"));
            Assert.Equal(new Vector3(1, 2, 3), go.transform.position);
            Assert.NotNull(go.GetComponent<GameObjectTracker>().refAsset);
            Assert.Contains("c1.assetbundle", LoadedBundles());
            Assert.Contains("shared.assetbundle", LoadedBundles());

            // While the instance lives, its prefab is in use and the bundles stay.
            GC.Collect();
            // A full collection with finalizers runs before CheckUnusedAssets. The instance still
            // holds its prefab through the tracker's refAsset, so both bundles must survive.
            GC.WaitForPendingFinalizers();
            rm.CheckUnusedAssets();
            rm.ReleaseCacheBundlesByCircleDetect(new System.Collections.Generic.List<BundleWrap>());
            Assert.Contains("c1.assetbundle", LoadedBundles());
            Assert.Contains("shared.assetbundle", LoadedBundles());

            // DeSpawn only deactivates at once and the object is destroyed later, so frames are
            // run before the null check.
            rm.DeSpawnGameObject(go);
            Assert.False(go.activeSelf);
            Player.RunFrames(30);
            // Unity's overloaded equality makes a destroyed object compare equal to null, although
            // the C# reference is still held.
            Assert.True(go == null);
            GC.Collect();
            GC.WaitForPendingFinalizers();
            rm.CheckUnusedAssets();
            // With the instance gone, CheckUnusedAssets followed by UnloadAllAssets must drop both
            // the prefab bundle and its dependency.
            rm.UnloadAllAssets();
            Assert.DoesNotContain("c1.assetbundle", LoadedBundles());
            Assert.DoesNotContain("shared.assetbundle", LoadedBundles());

            // Loaded again on the next spawn.
            Assert.NotNull(rm.SpawnGameObject(kChar));
            Assert.Contains("c1.assetbundle", LoadedBundles());
        }
    }

    [Fact]
    public void PrefabPoolKeepsOneTemplateAndServesEverySpawnOfAPooledPrefab()
    {
        using (SiteWithCharacter())
        {
            ResourceManager rm = ioo.resourceManager;
            // The true argument takes the pooled path for a and b, while c uses the plain
            // overload. The pool still ends up with a single template.
            GameObject a = rm.SpawnGameObject(kChar, true);
            GameObject b = rm.SpawnGameObject(kChar, true);
            GameObject c = rm.SpawnGameObject(kChar);
            Assert.True(a != b && b != c && a.activeSelf && c.activeSelf);
            Transform pool = ioo.prefabPoolManager.transform;
            // Exactly one child of the pool manager is an inactive C1(Clone): the template kept
            // for the prefab, apart from the three active spawns.
            Assert.Single(Enumerable.Range(0, pool.childCount).Select(pool.GetChild), t => t.name == "C1(Clone)" && !t.gameObject.activeSelf);
            Assert.True(ioo.prefabPoolManager.Contains((GameObject)a.GetComponent<GameObjectTracker>().refAsset));

            // Preloading spawns the asked number through the pool and hides them again.
            rm.AddPreloadAsset(kChar, typeof(GameObject), 2);
            Assert.Equal(1, rm.GetTotalPreloadAssetCnt());
            rm.PreloadOne();
            Assert.Equal(1, rm.GetLoadPreloadAssetCnt());
            Assert.Equal(0, rm.GetTotalPreloadAssetCnt());
            Player.RunFrame();
            // FindObjectsOfType returns only active objects, so the count of three is a, b and c.
            // The template and the two preloaded copies are hidden and not counted.
            Assert.Equal(3, UnityEngine.Object.FindObjectsOfType<GameObjectTracker>().Count(t => t.name == "C1(Clone)"));
        }
    }

    [Fact]
    public void BundlesAreReadPastTheEncryResHeader()
    {
        using (SiteWithCharacter())
        {
            // The bundle file starts with an encryption header. GetEncryLength gives the offset
            // where the bundle begins, and the HeadLength bytes just before it are the marker
            // IsFileEncryed recognises. For example, with an offset of 40 and a HeadLength of 8,
            // bytes 32 to 39 are checked.
            byte[] file = File.ReadAllBytes(UpdateSite.Persistent("assets/prefabs/char/c1.assetbundle"));
            int header = EncryRes.GetEncryLength("assets/prefabs/char/c1.assetbundle");
            Assert.True(EncryRes.IsFileEncryed(file.Skip(header - EncryRes.HeadLength).Take(EncryRes.HeadLength).ToArray()));

            // Without the offset the header is read as the bundle and the load fails.
            Const.AssetBundleEncry = false;
            // The flag is static, so it is restored in finally even if the assertion fails. The
            // spawn after it shows loading works again with the offset applied.
            try { Assert.Throws<UnityEngine.Assertions.AssertionException>(() => ioo.resourceManager.SpawnGameObject(kChar)); }
            finally { Const.AssetBundleEncry = true; }
            Assert.NotNull(ioo.resourceManager.SpawnGameObject(kChar));
        }
    }

    [Fact]
    public void AsyncSpawnLoadsTheBundleAndItsDependencyOverFrames()
    {
        using (SiteWithCharacter())
        {
            GameObject spawned = null;
            // The callback does not run synchronously. RunUntil gives it up to 20 frames, in which
            // both the character bundle and its dependency finish loading.
            ioo.resourceManager.SpawnGameObjectAsync(kChar, go => spawned = go);
            Assert.Null(spawned);
            Assert.True(Player.RunUntil(() => spawned != null, 20));
            Assert.Equal("C1(Clone)", spawned.name);
            Assert.Contains("shared.assetbundle", LoadedBundles());
            // A loading-bundles count of zero shows that no bundle request is left pending after
            // the spawn.
            Assert.Equal(0, ioo.resourceManager.GetLoadingBundlesCount());
        }
    }

    [Fact]
    public void LanguageBundlesAreReadFromTheAppLanguagesFile()
    {
        // Built by hand rather than through SiteWithCharacter, because the asset list must be
        // edited between AddBundle and Build.
        var site = new UpdateSite();
        using (site)
        {
            // Two bundles carry the same title.txt with different text, one bundle per language
            // suffix.
            site.AddBundle("assets/i18n/text.english", "assets/i18n/text/title.txt", "\"Kingdoms\"");
            site.AddBundle("assets/i18n/text.japanese", "assets/i18n/text/title.txt", "\"Oukoku\"");
            var list = Util.Json2Object<AssetList>(File.ReadAllText(Path.Combine(site.Src, "asset_list.json")));
            // The asset list is rewritten so title.txt maps to text.assetbundle, a name no
            // AddBundle created. With a Japanese system language, the manager must resolve it to
            // text.japanese.
            list.files["assets/i18n/text/title.txt"] = "assets/i18n/text.assetbundle";
            File.WriteAllText(Path.Combine(site.Src, "asset_list.json"), Util.Object2Json(list));
            site.Build();
            try
            {
                // The language is set before Boot and restored in finally, since it is
                // process-wide state.
                Application.systemLanguage = SystemLanguage.Japanese;
                site.Boot();
                UpdateSite.RunToResources();
                var text = (TextAsset)ioo.resourceManager.SpawnRawResources("Assets/I18n/Text/title.txt", typeof(TextAsset));
                Assert.Equal("Oukoku", text.text);
                Assert.Contains("text.japanese", LoadedBundles());
            }
            finally { Application.systemLanguage = SystemLanguage.English; }
        }
    }
}
