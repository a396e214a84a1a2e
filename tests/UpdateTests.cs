/*
 * Tests the asset update flow against a local update server. UpdateSite copies stubs/UpdateServer
 * into a temporary source folder (Src), builds the served tree into Root with UpdateServer.Build,
 * and serves Root. Boot copies the app's resources into the fresh data folder, rewrites
 * remote_config.json there to point at this server and set isInternal, and starts the player.
 * Tests change the source with AddBundle or file edits, then call Build, which wipes and rebuilds
 * Root, before the next Boot. The tests then check which bundles were requested, what ended up in
 * the persistent resources folder, and how the update dialogs and their retry button behave after
 * corrupt files, cut connections and pauses.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// An update server on 127.0.0.1 serving a copy of stubs/UpdateServer, and a game booted against it.
/// </summary>
public sealed class UpdateSite : IDisposable
{
    /// <summary>
    /// Src is the editable source of the site; Root is the built tree the server serves.
    /// </summary>
    public readonly string Src, Root;
    public readonly UpdateServer Server;
    /// <summary>
    /// Messages from Application.logMessageReceived, added under a lock on the list itself.
    /// </summary>
    public readonly List<string> Log = new List<string>();
    /// <summary>
    /// Resolved once per process from the test binaries' folder.
    /// </summary>
    static readonly string GameRoot = Program.FindGameRoot(AppContext.BaseDirectory);

    public UpdateSite()
    {
        // Each site gets its own folder, so sites never share built files.
        string dir = Path.Combine(Path.GetTempPath(), "gametests", "site-" + Guid.NewGuid().ToString("N"));
        Src = Path.Combine(dir, "src");
        Root = Path.Combine(dir, "root");
        // Copies every stub file, keeping its path relative to stubs/UpdateServer.
        foreach (string f in Directory.GetFiles(Path.Combine(GameRoot, "stubs", "UpdateServer"), "*", SearchOption.AllDirectories))
        {
            string t = Path.Combine(Src, Path.GetRelativePath(Path.Combine(GameRoot, "stubs", "UpdateServer"), f));
            Directory.CreateDirectory(Path.GetDirectoryName(t));
            File.Copy(f, t);
        }
        // Root is built before the server is created, so the server has a tree to serve from its
        // first request.
        Build();
        Server = new UpdateServer(Root);
    }

    public string Platform { get { return Path.Combine(Root, "res", "android"); } }
    public string Bundle(string name) { return Path.Combine(Src, "bundles", name); }
    /// <summary>
    /// Served bundle files carry an extra dot suffix after the bundle's file name; Single fails
    /// unless exactly one file matches.
    /// </summary>
    public string Served(string name) { return Directory.GetFiles(Path.Combine(Platform, "asset_bundle"), Path.GetFileName(name) + ".*", SearchOption.AllDirectories).Single(); }
    /// <summary>
    /// Request keys are paths, and the lock matches the one the tests take before reading
    /// Server.Requests.
    /// </summary>
    public string[] BundleRequests() { lock (Server.Requests) return Server.Requests.Select(r => r.Key).Where(p => p.Contains(".assetbundle.")).ToArray(); }

    /// <summary>Adds a bundle holding one asset (a prefab description when it starts with '{') to the site's source.</summary>
    public void AddBundle(string name, string assetPath, string asset, params string[] depends)
    {
        // The bundle is written as JSON, its asset path is mapped to it in asset_list.json, and
        // its dependencies go in manifest.json. A name already present is overwritten.
        Directory.CreateDirectory(Path.GetDirectoryName(Bundle(name)));
        File.WriteAllText(Bundle(name), "{ \"assets\": { \"" + assetPath + "\": " + asset + " } }");
        var list = Util.Json2Object<AssetList>(File.ReadAllText(Path.Combine(Src, "asset_list.json")));
        list.files[assetPath] = name;
        File.WriteAllText(Path.Combine(Src, "asset_list.json"), Util.Object2Json(list));
        var manifest = Util.Json2Object<Dictionary<string, List<string>>>(File.ReadAllText(Path.Combine(Src, "manifest.json")));
        manifest[name] = depends.ToList();
        File.WriteAllText(Path.Combine(Src, "manifest.json"), Util.Object2Json(manifest));
    }

    public void Build(string version = null)
    {
        // Root is deleted before rebuilding, so a bundle removed from Src also disappears from the
        // served tree.
        if (version != null) File.WriteAllText(Path.Combine(Src, "version"), version);
        if (Directory.Exists(Root)) Directory.Delete(Root, true);
        UpdateServer.Build(Src, Platform);
    }

    /// <summary>
    /// Starts the game with remote_config pointing at this server; fresh drops what earlier runs downloaded
    /// (the game reads its data paths once a process, through Const).
    /// </summary>
    public void Boot(bool fresh = true, bool isInternal = true)
    {
        // Game.Boot(false) gives a new data folder without starting the player, which is booted
        // last.
        Game.Boot(false);
        if (fresh)
        {
            // Clears downloads from earlier runs in both the persistent resources folder and the
            // temp cache, since those paths stay the same for the whole process.
            Util.RemoveDirectory(Path.Combine(Const.persistentDataPath, "resources"));
            Util.RemoveDirectory(Path.Combine(Const.temporaryCachePath, "resources"));
        }
        // A dialog left over from an earlier boot would be taken for this boot's dialog.
        NativeDialog.Current?.Dismiss();
        string res = Path.Combine(Game.DataDir, "Resources");
        foreach (string f in Directory.GetFiles(Application.resourcesPath, "*", SearchOption.AllDirectories))
        {
            string t = Path.Combine(res, Path.GetRelativePath(Application.resourcesPath, f));
            Directory.CreateDirectory(Path.GetDirectoryName(t));
            File.Copy(f, t, true);
        }
        // Both replacements only take effect if the file holds exactly that URL and that
        // isInternal text.
        string config = File.ReadAllText(Path.Combine(res, "remote_config.json"))
            .Replace("http://127.0.0.1:18731/", Server.Url).Replace("\"isInternal\": \"true\"", "\"isInternal\": \"" + (isInternal ? "true" : "false") + "\"");
        File.WriteAllText(Path.Combine(res, "remote_config.json"), config);
        // Points the app at the edited copy and clears the cache, so the new remote_config.json is
        // the one read.
        Application.resourcesPath = res;
        Resources.ClearCache();
        Log.Clear();
        Application.logMessageReceived += (c, s, t) => { lock (Log) Log.Add(c); };
        Player.Boot(typeof(GameManager).Assembly);
    }

    public static string Persistent(string name) { return Path.Combine(Const.persistentDataPath, "resources", name); }

    /// <summary>Runs frames until the resource manager has read the updated asset list.</summary>
    public static void RunToResources()
    {
        // The frame cap is large so the whole update can finish; three extra frames follow once
        // the resource manager is done.
        Assert.True(Player.RunUntil(() => ioo.resourceManager.isFinish, 1000000), "the start did not reach the resource manager");
        Player.RunFrames(3);
    }

    public void Dispose() { Server.Dispose(); }
}

public class UpdateTests
{
    [Fact]
    public void UpdateDownloadsOnlyChangedBundlesRemovesStaleOnesAndWritesTheVersion()
    {
        using (var site = new UpdateSite())
        {
            // A bundle the step leaves unchanged, whose name is not a multiple of 4 bytes long (its header has a prefix).
            site.AddBundle("assets/ui/res/prefab/pnlbag.assetbundle", "assets/ui/res/prefab/pnlbag.prefab", "{ \"name\": \"PnlBag\" }");
            // Build again after AddBundle so the new bundle is served.
            site.Build();
            site.Boot();
            UpdateSite.RunToResources();
            Assert.Equal("1.0.1", File.ReadAllText(UpdateSite.Persistent("version")));
            // The first boot fetches every bundle, three in this site.
            Assert.Equal(3, site.BundleRequests().Length);
            Assert.True(File.Exists(UpdateSite.Persistent("assets/scenes/town/town.assetbundle")));
            Assert.Contains("开始加载场景:login", site.Log);

            // 1.0.2 changes one bundle and drops another.
            File.WriteAllText(site.Bundle("assets/effects/e_ui/e_common015.assetbundle"), "{ \"assets\": { \"assets/effects/e_ui/e_common015/e_common015_01_hit.prefab\": { \"name\": \"hit2\" } } }");
            File.Delete(site.Bundle("assets/scenes/town/town.assetbundle"));
            site.Build("1.0.2");
            // Cleared so the next count covers only the second boot.
            site.Server.Requests.Clear();
            // Boot(false) keeps the 1.0.1 downloads, so only the changed bundle is fetched.
            site.Boot(false);
            UpdateSite.RunToResources();
            // The served suffix after the last dot is cut off before comparing paths.
            Assert.Equal(new[] { "res/android/asset_bundle/assets/effects/e_ui/e_common015.assetbundle" }, site.BundleRequests().Select(p => p.Substring(0, p.LastIndexOf('.'))));
            Assert.Equal("1.0.2", File.ReadAllText(UpdateSite.Persistent("version")));
            Assert.False(File.Exists(UpdateSite.Persistent("assets/scenes/town/town.assetbundle")));
            var list = Util.Json2Object<ABList>(File.ReadAllText(UpdateSite.Persistent("asset_bundle_list.json")));
            // After the town bundle was dropped, four bundles remain listed.
            Assert.Equal(4, list.files.Count);
            Assert.Equal("hit2", ioo.resourceManager.SpawnGameObject("Assets/Effects/E_UI/e_common015/e_common015_01_hit.prefab").name.Replace("(Clone)", ""));
        }
    }

    [Fact]
    public void BundleWithWrongMd5IsRetriedThenReportedAndTheRetryButtonRestartsTheUpdate()
    {
        using (var site = new UpdateSite())
        {
            // The last two bytes are replaced with spaces; the length stays the same, so only the
            // md5 check can catch it.
            string served = site.Served("e_common015.assetbundle");
            byte[] good = File.ReadAllBytes(served);
            File.WriteAllBytes(served, good.Take(good.Length - 2).Concat(new byte[] { 32, 32 }).ToArray());
            site.Boot();
            Assert.True(Player.RunUntil(() => NativeDialog.Current != null, 1000000));
            Assert.Contains("assets/effects/e_ui/e_common015.assetbundle", NativeDialog.Current.message);
            Assert.Equal(UpdateError.Md5Error, UpdateInfo.Instance.error);
            // The first try and five more, then the update stops.
            Assert.Equal(6, site.BundleRequests().Count(p => p.Contains("e_common015.assetbundle")));
            Assert.False(File.Exists(UpdateSite.Persistent("assets/effects/e_ui/e_common015.assetbundle")));

            // The retry, on a mended server, fetches and counts the bundle once; the progress ends at 100%.
            File.WriteAllBytes(served, good);
            // Cleared so that only the retry's requests are counted.
            site.Server.Requests.Clear();
            // Pressing true is the dialog's retry button.
            NativeDialog.Current.Press(true);
            UpdateSite.RunToResources();
            Assert.Equal(good, File.ReadAllBytes(UpdateSite.Persistent("assets/effects/e_ui/e_common015.assetbundle")));
            Assert.Single(site.BundleRequests());
            // The progress counts only the bundle fetched by the retry, not the failed attempts.
            Assert.Equal(1, UpdateInfo.Instance.numBundle);
            Assert.Equal(1, UpdateInfo.Instance.numBundleUpdated);
            Assert.Equal(UpdateInfo.Instance.totalSize, UpdateInfo.Instance.totalSizeUpdated);
        }
    }

    [Fact]
    public void InterruptedDownloadResumesWithARangeRequest()
    {
        using (var site = new UpdateSite())
        {
            // Simulates an earlier, interrupted run: the first 100 bytes of the bundle plus a temp
            // list holding that bundle's remote entry. These are written after Boot, because Boot
            // with fresh clears the temp cache, but before RunToResources drives the update.
            const string name = "assets/effects/e_ui/e_common015.assetbundle";
            byte[] full = File.ReadAllBytes(site.Served(name));
            var remote = Util.Json2Object<ABList>(File.ReadAllText(Path.Combine(site.Platform, "asset_bundle", "asset_bundle_list_1_0_1.json")));
            site.Boot();
            // What an earlier, interrupted run left in the cache: part of the bundle and the temp list.
            string temp = Path.Combine(Const.temporaryCachePath, "resources");
            Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(temp, name)));
            File.WriteAllBytes(Path.Combine(temp, name), full.Take(100).ToArray());
            var tempList = new ABList();
            tempList.files[name] = remote.files[name];
            File.WriteAllText(Path.Combine(temp, "asset_bundle_list.json"), Util.Object2Json(tempList));

            UpdateSite.RunToResources();
            lock (site.Server.Requests)
                Assert.Equal("bytes=100-", site.Server.Requests.Single(r => r.Key.Contains("e_common015")).Value);
            Assert.Equal(full, File.ReadAllBytes(UpdateSite.Persistent(name)));
            // The temp list is removed once the download completes.
            Assert.False(File.Exists(Path.Combine(temp, "asset_bundle_list.json")));
        }
    }

    [Fact]
    public void NewAppVersionAsksForTheAppUpdateAndWipesDownloadedResources()
    {
        using (var site = new UpdateSite())
        {
            // The first boot downloads the 1.0.1 bundles on a non-internal build.
            site.Boot(isInternal: false);
            UpdateSite.RunToResources();
            // Version 1.1.0 needs a new app, not just new bundles.
            site.Build("1.1.0");
            site.Boot(false, isInternal: false);
            Assert.True(Player.RunUntil(() => NativeDialog.Current != null, 1000000));
            Assert.Equal(UpdateInfo.UpdateState.NeedAppUpdate, UpdateInfo.Instance.state);
            Assert.False(Directory.Exists(Path.Combine(Const.persistentDataPath, "resources")));
            // Requests are not cleared, so the two bundles fetched by the first boot must stay the
            // only ones.
            Assert.Equal(0, site.BundleRequests().Length - 2);
            // On a non-internal build the dialog's other button quits the app.
            NativeDialog.Current.Press(false);
            Assert.True(Application.QuitRequested);
        }
    }

    [Fact]
    public void NotNowToTheAppUpdateOnAnInternalBuildGoesOnWithTheBundlesTheAppShips()
    {
        using (var site = new UpdateSite())
        {
            // On an internal build the app-update dialog lets the game go on; pressing true keeps
            // going with the bundles the app ships.
            site.Build("1.1.0");
            site.Boot();
            Assert.True(Player.RunUntil(() => NativeDialog.Current != null, 1000000));
            Assert.Equal(UpdateInfo.UpdateState.NeedAppUpdate, UpdateInfo.Instance.state);
            NativeDialog.Current.Press(true);
            UpdateSite.RunToResources();
            Assert.Empty(site.BundleRequests());
            // The scene process and a prefab spawned from the shipped bundles show the start went
            // ahead without any downloads.
            Assert.IsType<SceneCloudProcess>(ioo.loadSceneMgr.LoadProcess);
            Assert.Equal("LoadingGuide(Clone)", ioo.resourceManager.SpawnGameObject("Assets/UI/res/prefab/LoadingGuide.prefab").name);
        }
    }

    [Fact]
    public void UnreachableServerShowsTheConnectionDialogAndRetries()
    {
        using (var site = new UpdateSite())
        {
            site.Boot();
            // The server is stopped right after boot, so the update cannot connect.
            site.Server.Dispose();
            Assert.True(Player.RunUntil(() => NativeDialog.Current != null, 1000000));
            Assert.Equal(UpdateError.ConnectFailure, UpdateInfo.Instance.error);

            // The server is back: the dialog's retry goes on with the update.
            using (new UpdateServer(site.Root, site.Server.Port))
            {
                // The new server uses the same root and port, so the retry reaches the same URL.
                NativeDialog.Current.Press(true);
                UpdateSite.RunToResources();
            }
            Assert.Equal("1.0.1", File.ReadAllText(UpdateSite.Persistent("version")));
        }
    }

    [Fact]
    public void UnknownErrorDialogComesBackWhenTheNetworkDropsBeforeItsRetry()
    {
        using (var site = new UpdateSite())
        {
            // The served file is deleted, so the server answers with an error; this shows as
            // UnknownError rather than as a connection failure.
            string served = site.Served("e_common015.assetbundle");
            byte[] good = File.ReadAllBytes(served);
            File.Delete(served);
            site.Boot();
            Assert.True(Player.RunUntil(() => NativeDialog.Current != null, 1000000));
            Assert.Equal(UpdateError.UnknownError, UpdateInfo.Instance.error);
            // With the network unreachable, the retry brings the dialog back within 10 frames;
            // reachability is restored in finally, even when the test fails.
            Application.internetReachability = NetworkReachability.NotReachable;
            try
            {
                NativeDialog.Current.Press(true);
                Assert.True(Player.RunUntil(() => NativeDialog.Current != null, 10));
            }
            finally { Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; }
            File.WriteAllBytes(served, good);
            // Presses retry on any dialog in each frame until the resource manager is done.
            Assert.True(Player.RunUntil(() => { NativeDialog.Current?.Press(true); return ioo.resourceManager.isFinish; }, 1000000));
            Assert.Equal(good, File.ReadAllBytes(UpdateSite.Persistent("assets/effects/e_ui/e_common015.assetbundle")));
        }
    }

    [Fact]
    public void ManifestAndBundlesCutOffByALostConnectionAreFetchedOnTheRetry()
    {
        using (var site = new UpdateSite())
        {
            site.Boot();
            // The connection is lost before the manifest, and again before the bundles; each time it comes back
            // and the dialog's retry goes on.
            UpdateServer server = site.Server;
            // The server is cut when the update reaches LoadTempVersion and again at
            // GenNeedUpdateList, and each time a new server starts on the same port before the
            // retry.
            foreach (var state in new[] { UpdateInfo.UpdateState.LoadTempVersion, UpdateInfo.UpdateState.GenNeedUpdateList })
            {
                Assert.True(Player.RunUntil(() => UpdateInfo.Instance.state == state, 1000000));
                server.Dispose();
                Assert.True(Player.RunUntil(() => NativeDialog.Current != null, 1000000));
                Assert.Equal(UpdateError.ConnectFailure, UpdateInfo.Instance.error);
                // site.Server still refers to the first, disposed server; only its port is reused.
                // The local variable holds the newest server, so the `using` below disposes the
                // last one.
                server = new UpdateServer(site.Root, site.Server.Port);
                NativeDialog.Current.Press(true);
            }
            using (server)
                Assert.True(Player.RunUntil(() => { NativeDialog.Current?.Press(true); return ioo.resourceManager.isFinish; }, 1000000));
            // asset_bundle is the manifest file fetched before the bundles.
            Assert.True(File.Exists(UpdateSite.Persistent("asset_bundle")));
            Assert.True(File.Exists(UpdateSite.Persistent("assets/scenes/town/town.assetbundle")));
            Assert.True(File.Exists(UpdateSite.Persistent("assets/effects/e_ui/e_common015.assetbundle")));
        }
    }

    [Fact]
    public void PauseDuringTheDownloadsKeepsTheFinishedOnesAndResumes()
    {
        using (var site = new UpdateSite())
        {
            site.Boot();
            // The pause comes once two bundles have finished downloading.
            Assert.True(Player.RunUntil(() => UpdateInfo.Instance.state == UpdateInfo.UpdateState.Updating && UpdateInfo.Instance.numBundleUpdated == 2, 1000000));
            GameObject updater = GameObject.Find("AssetUpdater");
            updater.SendMessage("OnApplicationPause", true);
            Assert.True(UpdateInfo.Instance.isPause);
            updater.SendMessage("OnApplicationPause", false);
            UpdateSite.RunToResources();
            // Resuming refetches neither finished bundle: two requests in all.
            Assert.Equal(2, site.BundleRequests().Length);
            Assert.Equal(2, UpdateInfo.Instance.numBundleUpdated);
        }
    }
}
