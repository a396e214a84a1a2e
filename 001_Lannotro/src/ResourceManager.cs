/*
 * Loads Unity assets from asset bundles in three steps: a lower-cased asset path is mapped to a
 * bundle name through the asset list read in Initialize, that bundle and every bundle the manifest
 * lists as its dependency are loaded, and the asset is then loaded out of the bundle. Loaded
 * bundles are cached as BundleWrap and loaded assets as AssetWrap, so repeat requests reuse them.
 * The async paths wait on per-bundle and per-asset lock tables, so a second async request for an
 * item already loading waits instead of loading it again. Prefab requests add an instance step,
 * either through the prefab pool or plain instantiation, and tag each instance with a
 * GameObjectTracker that points at its prefab. The general, battle and permanent preload lists
 * decide what survives UnloadAllAssets and the unused-asset sweeps. Initialize must finish, with
 * isFinish true, before any load, because the manifest and the path-to-bundle map are both filled
 * there.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Assertions;
using System.IO;

/// <summary>
/// manage all resource
/// </summary>
public class ResourceManager : MonoBehaviour
{
    /// <summary>
    /// Fallback root for bundle files, built in Awake from Application.dataPath with "!assets"
    /// appended; GetBundleSearchPath uses it when no search path holds the file.
    /// </summary>
    private static string kStreamAssetPath = null;
    /// <summary>
    /// Streaming-assets folder from which Initialize reads asset_list.json when no search path has
    /// a copy.
    /// </summary>
    private static string kStreamAssetListFilePath;

    /// <summary>
    /// Number of preload entries finished by PreloadOne, PreloadOneAsync or the PreloadAsync
    /// callbacks; PreloadAsync compares it with the size of _needPreloadAssets.
    /// </summary>
    private int _preloadAssetCount;
    /// <summary>
    /// Time.time of the last low-memory cleanup that actually ran; it starts at 0.
    /// </summary>
    private float _lowMemoryTime;      //逢入低内存警告的时间
    /// <summary>
    /// Number of battle preload callbacks that have fired. It is compared with
    /// _battlePreloadAssets.Count to tell when battle preload is done.
    /// </summary>
    private int _battlePreloadAssetCount;
    /// <summary>
    /// Async asset loads that are currently past the throttle in LoadAssetAsync; capped by
    /// _maxAsyncLoadAssetNum.
    /// </summary>
    private int _curAsyncLoadAssetNum;
    private PrefabPoolManager _poolMgr;
    /// <summary>
    /// Maps a lower-cased asset path to its bundle name. It is filled from the asset list in
    /// Initialize, and every load looks its bundle up here.
    /// </summary>
    private Dictionary<string, string> _asset2Bundle = new Dictionary<string, string>();
    /// <summary>
    /// Maps a bundle name to its loaded BundleWrap. Each entry holds the one Retain(false) taken
    /// when it was added, which TryReleaseBundleFromCache counts on.
    /// </summary>
    private Dictionary<string, BundleWrap> _loadedAssetBundles = new Dictionary<string, BundleWrap>();
    /// <summary>
    /// Loaded assets, keyed by Util.GetTypePath of the lower-cased path and the requested type
    /// rather than by the path alone.
    /// </summary>
    private Dictionary<string, AssetWrap> _loadedAssets = new Dictionary<string, AssetWrap>();
    /// <summary>
    /// Queued preload entries: each lower-cased path maps to the type to load and, for prefabs, how
    /// many pooled instances to pre-spawn.
    /// </summary>
    private Dictionary<string, KeyValuePair<Type, int>> _needPreloadAssets = new Dictionary<string, KeyValuePair<Type, int>>();
    /// <summary>
    /// Non-prefab preload results keyed by type path; SpawnRawResources checks here before loading.
    /// </summary>
    private Dictionary<string, UnityEngine.Object> _preloadAsset = new Dictionary<string, UnityEngine.Object>();    
    private Dictionary<string, Type> _battlePreloadAssets = new Dictionary<string, Type>();
    /// <summary>
    /// Holds the results of battle preload so those objects stay referenced until
    /// ClearBattlePreload.
    /// </summary>
    private List<UnityEngine.Object> _battleLoadedAssets = new List<UnityEngine.Object>();
    /// <summary>
    /// Lower-cased asset paths that UnLoadAllAssetExcPreLoad skips and whose bundles
    /// GetPreloadDepend keeps.
    /// </summary>
    private HashSet<string> _permanentPreloadAssets = new HashSet<string>();
    /// <summary>
    /// Upper bound on concurrent async asset loads. With 150, the 151st request waits in
    /// LoadAssetAsync until a running load finishes.
    /// </summary>
    private int _maxAsyncLoadAssetNum = 150;
    /// <summary>
    /// Dependency data for every bundle; it is loaded in Initialize and cleared by Reset.
    /// </summary>
    private AssetBundleManifest _manifest;

    //for async load
    private Dictionary<string, int> _asyncBundleLoadLock = new Dictionary<string, int>();
    /// <summary>
    /// Type paths of assets whose async load is in progress. Only the presence of a key matters;
    /// the stored value is always true.
    /// </summary>
    private Dictionary<string, bool> _asyncAssetLoadLock = new Dictionary<string, bool>();

    /// <summary>
    /// Folders searched in insertion order for asset_list.json and for bundle files, before falling
    /// back to the built-in locations.
    /// </summary>
    private List<string> _searchPaths = new List<string>();
    /// <summary>
    /// Static switch for AssetTrackLog; ActiveTrackLog turns it on and nothing in this class turns
    /// it off.
    /// </summary>
    private static bool _activeTrackLog = false;
    /// <summary>
    /// When false, the delayed check started in Start skips CheckUnusedAssets.
    /// </summary>
    private bool _checkUnuseAssets = true;
    /// <summary>
    /// Cached 30-second wait, used once by CheckUnsuedAssetsCoroutine.
    /// </summary>
    private WaitForSeconds wfs = new WaitForSeconds(30);
    private bool _isFinish;
    private bool isPreload;
    /// <summary>
    /// Only has an effect before the 30-second delay after Start has passed, because the delayed
    /// check runs a single time.
    /// </summary>
    public void SetCheckUnuseAssets(bool value)
    {
        _checkUnuseAssets = value;
    }

    /// <summary>
    /// When true, UnLoadAllBundleExcPreLoad force-releases every cached bundle instead of keeping
    /// the preload and scene bundles.
    /// </summary>
    public bool isReleaseAllBunlde = false; // 控制卸载时是否强制释放全部bundle

    /// <summary>
    /// Becomes true at the end of Initialize, once the manifest and the asset list are both in
    /// place.
    /// </summary>
    public bool isFinish
    {
        get
        {
            return _isFinish;
        }
    }

    /// <summary>
    /// Fills the static bundle roots and takes the pool manager from ioo; both must be set before
    /// Initialize or any spawn runs.
    /// </summary>
    void Awake()
    {
        kStreamAssetPath = Util.CombinePath(Application.dataPath + "!assets", "asset_bundle");
        kStreamAssetListFilePath = Util.CombinePath(Application.streamingAssetsPath, "asset_bundle");
        _poolMgr = ioo.prefabPoolManager;

        // Normal priority gives background async loads a middle share of each frame's time,
        // between Low and High.
        Application.backgroundLoadingPriority = ThreadPriority.Normal;
    }

    void Start()
    {
        // Starts the one-shot, delayed sweep of unused assets.
        StartCoroutine(CheckUnsuedAssetsCoroutine());
        
        //监听低内存警告
        Application.lowMemory += OnLowMemory;
    }

    private void OnLowMemory()
    {
        var time = Time.time;
        // Throttles cleanups to one per 60 seconds of Time.time. Because _lowMemoryTime starts at
        // 0, a warning before 60 s is ignored. Warnings at 70 s and 100 s give a single run at 70
        // s, and the next run can happen from 130 s onward.
        if (time - _lowMemoryTime < 60)
        {
            return;
        }
        _lowMemoryTime = time;
        Debugger.Log("OnLowMemory"+ _lowMemoryTime);
        // Runs a Lua collection and then a full .NET collection; no assets or bundles are unloaded
        // here.
        Util.LuaGC();
        System.GC.Collect();
    }

    /// <summary>
    /// Waits 30 seconds once and then makes a single limited sweep; it does not repeat.
    /// </summary>
    IEnumerator CheckUnsuedAssetsCoroutine()
    {
        //延迟释放不用的资源
        yield return wfs;

        if (_checkUnuseAssets)
        {
            CheckUnusedAssets(true);
        }
    }

    /// <summary>
    /// Unloads assets and bundles, then drops the asset list and the manifest, so Initialize must
    /// run again before the next load.
    /// </summary>
    public void Reset()
    {
        UnloadAllAssets();
        _asset2Bundle.Clear();
        _manifest = null;
    }

    /// <summary>
    /// Folders added earlier win, because both the asset-list lookup and the bundle lookup stop at
    /// the first folder that holds the file.
    /// </summary>
    public void AddSearchPath(string path)
    {
        _searchPaths.Add(path);
    }

    /// <summary>
    /// A value at or below the current in-flight count makes new async asset loads wait until
    /// enough running loads have finished.
    /// </summary>
    public void SetMaxAsyncLoadAssetNum(int maxAsyncLoadAssetNum)
    {
        _maxAsyncLoadAssetNum = maxAsyncLoadAssetNum;
    }

    public IEnumerator Initialize()
    {
        // The manifest is loaded synchronously through LoadRawAssetBundle, which already applies
        // the search paths and the i18n rename.
        _manifest = LoadManiFest();

        string jsonContent = string.Empty;
        // The first search path that contains asset_list.json is used; later paths are not read.
        for(int i = 0; i < _searchPaths.Count; i++)
        {
            string path = Util.CombinePath(_searchPaths[i], "asset_list.json");
            if (Util.IsFileExist(path))
            {
                jsonContent = Util.ReadAllTextFromFile(path);
                break;
            }
        }
        // When no search path had the list, or the file was empty, the list is read through WWW
        // from streaming assets, since that location is not always a plain file path.
        if(string.IsNullOrEmpty(jsonContent))
        {
            string path = Util.CombinePath(kStreamAssetListFilePath, "asset_list.json");
            path = Util.GetStreamAssetWWWPath(path);
            WWW reader = new WWW(path);
            yield return reader;
            Assert.IsTrue(string.IsNullOrEmpty(reader.error), reader.error);
            jsonContent = reader.text;
            reader.Dispose();
        }
        // Replaces the whole path-to-bundle map; isFinish becomes true only after this.
        var assetList = Util.DeserializeAssetsMap<AssetList>(jsonContent);
        _asset2Bundle = assetList.files;
        _isFinish = true;
    }

    public AssetBundleManifest LoadManiFest()
    {
        AssetBundle manifestBundle = LoadRawAssetBundle("asset_bundle");
        AssetBundleManifest manifest = manifestBundle.LoadAsset<AssetBundleManifest>("AssetBundleManifest");
        // Unload(false) frees the manifest bundle but keeps the AssetBundleManifest object that
        // was already loaded from it usable.
        manifestBundle.Unload(false);
        return manifest;
    }

    /// <summary>
    /// Counts bundle names that have an async load in flight, not the number of lock holders.
    /// </summary>
    public int GetLoadingBundlesCount()
    {
        return _asyncBundleLoadLock.Count;
    }

    /// <summary>
    /// Keeps a reference count per bundle name. The plain async load takes one, and the dependency
    /// step of GetOrLoadAssetBundleWithDependAsync takes another; waiters keep polling while any
    /// count is held.
    /// </summary>
    private void LockAsyncLoadBundle(string bundleName)
    {
        if (!_asyncBundleLoadLock.ContainsKey(bundleName))
        {
            _asyncBundleLoadLock.Add(bundleName, 0);
        }

        Assert.IsTrue(_asyncBundleLoadLock[bundleName] >= 0, "lock count of bundle must be not less than 0");

        _asyncBundleLoadLock[bundleName]++;
    }

    /// <summary>
    /// Removes the entry when its count reaches zero so that IsAsyncBundleLock reads false;
    /// unlocking a name that is not there does nothing.
    /// </summary>
    private void UnLockAsyncLoadBundle(string bundleName)
    {
        if (_asyncBundleLoadLock.ContainsKey(bundleName))
        {
            _asyncBundleLoadLock[bundleName]--;

            Assert.IsTrue(_asyncBundleLoadLock[bundleName] >= 0, "lock count of bundle must be not less than 0");

            if (_asyncBundleLoadLock[bundleName] <= 0)
            {
                _asyncBundleLoadLock.Remove(bundleName);
            }
        }
    }

    private bool IsAsyncBundleLock(string bundleName)
    {
        return _asyncBundleLoadLock.ContainsKey(bundleName);
    }

    /// <summary>
    /// Returns the manifest's full transitive dependency set with the bundle itself removed, so a
    /// bundle is never attached as its own dependency.
    /// </summary>
    private List<string> GetAllDependBundles(string bundleName)
    {
        var depends = new List<string>(_manifest.GetAllDependencies(bundleName));

        //exclude
        depends.RemoveAll(s => { return s == bundleName; });
        return depends;
    }

    //获取直接依赖
    private List<string> GetDirectDependBundles(string bundleName)
    {
        var depends = new List<string>(_manifest.GetDirectDependencies(bundleName));

        depends.RemoveAll(s => { return s == bundleName; });

        return depends;
    }

    /// <summary>
    /// Renames only bundles that are i18n and not already language-specific: the extension is
    /// replaced by the lower-cased app language, so "ui.bundle" becomes "ui.english" if
    /// GetAppLanguage() prints as English. Every other name passes through unchanged.
    /// </summary>
    private string GetI18BundleName(string name)
    {
        if (Util.IsI18nAssetBundle(name) && !Util.IsI18nUsedAssetBundle(name))
        {
            name = Path.ChangeExtension(name, ioo.languageManager.GetAppLanguage().ToString().ToLower());
        }
        return name;
    }

    /// <summary>
    /// Tries each search folder in order and falls back to the path under kStreamAssetPath when
    /// none holds the file.
    /// </summary>
    private string GetBundleSearchPath(string name)
    {
        string path = Util.CombinePath(kStreamAssetPath, name);
        for (int i = 0; i < _searchPaths.Count; i++)
        {
            string tryPath = Util.CombinePath(_searchPaths[i], name);
            if (Util.IsFileExist(tryPath))
            {
                path = tryPath;
                break;
            }
        }
        return path;
    }


    AssetBundle LoadRawAssetBundle(string name)
    {
        // The i18n rename happens before the path search, so the language-specific file is the one
        // looked for.
        name = GetI18BundleName(name);
        string path = GetBundleSearchPath(name);
        // With Const.AssetBundleEncry on, EncryRes.GetEncryLength gives a byte count that is
        // passed as LoadFromFile's offset, so that many leading bytes are skipped. A crc of 0
        // turns off the CRC check.
        ulong keyLength = (ulong)(Const.AssetBundleEncry ? EncryRes.GetEncryLength(name) : 0);
        AssetBundle bundle = AssetBundle.LoadFromFile(path, 0, keyLength);
        Assert.IsTrue(bundle != null, string.Format("assetbundle资源不存在:{0}", name));
        return bundle;
    }

    /// <summary>
    /// Async counterpart of LoadRawAssetBundle: it polls isDone once per frame and hands the bundle
    /// to the callback, where callers capture it before continuing after their yield.
    /// </summary>
    IEnumerator LoadRawAssetBundleAsync(string name, Action<AssetBundle> callback)
    {
        name = GetI18BundleName(name);
        string path = GetBundleSearchPath(name);
        ulong keyLength = (ulong)(Const.AssetBundleEncry ? EncryRes.GetEncryLength(name) : 0);
        AssetTrackLog("start async load assetbundle {0} {1} {2}", name, path, keyLength);
        AssetBundleCreateRequest abCreateRequest = AssetBundle.LoadFromFileAsync(path, 0, keyLength);
        Assert.IsNotNull(abCreateRequest, "AssetBundle.LoadFromFileAsync fail");
        while (!abCreateRequest.isDone)
        {
            yield return null;
        }
        AssetTrackLog("finish async load assetbundle {0}", name);
        Assert.IsTrue(abCreateRequest.assetBundle != null, string.Format("assetbundle资源不存在:{0}", name));
        callback(abCreateRequest.assetBundle);
    }

    /// <summary>
    /// Synchronous and single-bundle: it loads no dependencies, and it checks only the cache, not
    /// the async locks.
    /// </summary>
    BundleWrap GetOrLoadAssetBundle(string bundleName)
    {
        if (_loadedAssetBundles.ContainsKey(bundleName))
        {
            return _loadedAssetBundles[bundleName];
        }

        ProfileSample.BeginSample("GetOrLoadAssetBundle {0}", bundleName);

        AssetBundle rawBundle = LoadRawAssetBundle(bundleName);
        Assert.IsTrue(rawBundle != null, bundleName);

        BundleWrap bundleWrap = new BundleWrap(bundleName, rawBundle);
        // The cache's own retain; it is the one reference left when TryReleaseBundleFromCache sees
        // a count of 1.
        bundleWrap.Retain(false);

        _loadedAssetBundles.Add(bundleName, bundleWrap);

        ProfileSample.EndSample();

        return bundleWrap;
    }

    public void StartPreloadAssetBundleAsyncByList(string[] preloadList)
    {
        isPreload = true;
        StartCoroutine(GetOrLoadAssetBundleAsyncByList(preloadList));
    }

    public void StopPreloadAssetBundleAsyncByList()
    {
        isPreload = false;
    }

    /// <summary>
    /// Loads the listed bundles one at a time, each without dependencies. isPreload is checked
    /// before each bundle, so a stop takes effect once the current bundle is done.
    /// </summary>
    IEnumerator GetOrLoadAssetBundleAsyncByList(string[] preloadList)
    {
        foreach (var bundleName in preloadList)
        {
            if (!isPreload)
                yield break;

            yield return StartCoroutine(GetOrLoadAssetBundleAsync(bundleName));
        }
    }

    /// <summary>
    /// Waits while another async load of this bundle is running, then either returns the cached
    /// wrap or loads, caches and unlocks the bundle before calling back. The lock is taken before
    /// the load's first yield, so later callers wait instead of opening the same file.
    /// </summary>
    IEnumerator GetOrLoadAssetBundleAsync(string bundleName, Action<BundleWrap> callback)
    {
        while (IsAsyncBundleLock(bundleName))
        {
            yield return null;
        }
        
        if (_loadedAssetBundles.ContainsKey(bundleName))
        {
            callback(_loadedAssetBundles[bundleName]);
        }
        else
        {
            AssetBundle rawBundle = null;

            LockAsyncLoadBundle(bundleName);

            yield return StartCoroutine(LoadRawAssetBundleAsync(bundleName, (AssetBundle result) =>
            {
                rawBundle = result;
            }));

            Assert.IsTrue(rawBundle != null, bundleName);

            BundleWrap bundleWrap = new BundleWrap(bundleName, rawBundle);
            bundleWrap.Retain(false);

            _loadedAssetBundles.Add(bundleName, bundleWrap);

            UnLockAsyncLoadBundle(bundleName);
            callback(bundleWrap);
        }
    }

    /// <summary>
    /// Same load path as the callback variant, for callers that only need the bundle to be cached.
    /// </summary>
    IEnumerator GetOrLoadAssetBundleAsync(string bundleName)
    {
        while (IsAsyncBundleLock(bundleName))
        {
            yield return null;
        }

        if (!_loadedAssetBundles.ContainsKey(bundleName))
        {
            AssetBundle rawBundle = null;

            LockAsyncLoadBundle(bundleName);

            yield return StartCoroutine(LoadRawAssetBundleAsync(bundleName, (AssetBundle result) =>
            {
                rawBundle = result;
            }));

            Assert.IsTrue(rawBundle != null, bundleName);

            BundleWrap bundleWrap = new BundleWrap(bundleName, rawBundle);
            bundleWrap.Retain(false);

            _loadedAssetBundles.Add(bundleName, bundleWrap);

            UnLockAsyncLoadBundle(bundleName);
        }
    }

    /// <summary>
    /// Loads the bundle and every transitive dependency synchronously and attaches each dependency
    /// to it. A bundle that is already cached is returned as it is, with no dependency step.
    /// </summary>
    BundleWrap GetOrLoadAssetBundleWithDepend(string bundleName)
    {
        if (_loadedAssetBundles.ContainsKey(bundleName))
        {
            return _loadedAssetBundles[bundleName];
        }

        //load assetbundle
        BundleWrap targetWrap = GetOrLoadAssetBundle(bundleName);

        //load depend assetbundle
        var depends = GetAllDependBundles(bundleName);
        for (int i = 0; i < depends.Count; i++)
        {
            BundleWrap dependWrap = GetOrLoadAssetBundle(depends[i]);
            targetWrap.AddDependBundle(dependWrap);
        }

        return targetWrap;
    }

    /// <summary>
    /// Async form of GetOrLoadAssetBundleWithDepend: it loads the target first, then all of its
    /// dependencies in parallel, and calls back only after every dependency is attached.
    /// </summary>
    IEnumerator GetOrLoadAssetBundleWithDependAsync(string bundleName, Action<BundleWrap> callback)
    {
        while (IsAsyncBundleLock(bundleName))
        {
            yield return null;
        }

        if (_loadedAssetBundles.ContainsKey(bundleName))
        {
            callback(_loadedAssetBundles[bundleName]);
        }
        else
        {
            BundleWrap targetWrap = null;

            //load assetbundle
            yield return StartCoroutine(GetOrLoadAssetBundleAsync(bundleName, (BundleWrap result) =>
            {
                targetWrap = result;
            }));

            // The target is already in _loadedAssetBundles at this point. Locking it again makes
            // other async callers wait at their lock check until its dependencies are attached,
            // rather than receive it early.
            LockAsyncLoadBundle(bundleName);

            //load depend assetbundle
            var depends = GetAllDependBundles(bundleName);
            // Each dependency callback decrements this counter. With no dependencies it is 0, and
            // the wait below passes at once.
            int needLoadNum = depends.Count;
            for (int i = 0; i < depends.Count; i++)
            {
                // A dependency that is already cached and not locked calls back before
                // StartCoroutine returns.
                StartCoroutine(GetOrLoadAssetBundleAsync(depends[i], (BundleWrap result) =>
                {
                    needLoadNum--;
                    targetWrap.AddDependBundle(result);
                }));
            }

            yield return new WaitWhile(() =>
            {
                return needLoadNum > 0;
            });

            UnLockAsyncLoadBundle(bundleName);

            callback(targetWrap);
        }
    }

    public int GetLoadingAssetsCount()
    {
        return _asyncAssetLoadLock.Count;
    }

    public bool IsAsyncAssetLock(string assetPath)
    {
        return _asyncAssetLoadLock.ContainsKey(assetPath);
    }

    /// <summary>
    /// Works like adding to a set: a second lock on the same path changes nothing, and one unlock
    /// clears it.
    /// </summary>
    private void LockAsyncLoadAsset(string assetPath)
    {
        if (!_asyncAssetLoadLock.ContainsKey(assetPath))
        {
            _asyncAssetLoadLock.Add(assetPath, true);
        }
    }

    private void UnLockAsyncLoadAsset(string assetPath)
    {
        if (_asyncAssetLoadLock.ContainsKey(assetPath))
        {
            _asyncAssetLoadLock.Remove(assetPath);
        }
    }

    //normal Asset load api
    private void CheckGetAssetType(string path, Type t)
    {
    }

    UnityEngine.Object LoadAsset(string path, Type t)
    {
        UnityEngine.Object asset = null;
        // With Const.UseAssetBundle off, nothing is loaded and null is returned.
        if (Const.UseAssetBundle)
        {
            path = path.ToLower();
            var typePath = Util.GetTypePath(path, t);
            if(_loadedAssets.ContainsKey(typePath))
            {
                var wrap = _loadedAssets[typePath];
                asset = wrap.GetAsset();
                // The wrap exists but its object is gone, since GetAsset returned null. The asset
                // is reloaded from its bundle and put back into the same wrap, which keeps its
                // entry.
                if (asset == null)
                {
                    var bundleName = _asset2Bundle[path];
                    var bundleWarp = GetOrLoadAssetBundleWithDepend(bundleName);
                    asset = bundleWarp.LoadAsset(path, t);
                    wrap.ResetAsset(asset);
                }
            }
            else
            {
                // Every requested path must be in the asset list loaded by Initialize.
                Assert.IsTrue(_asset2Bundle.ContainsKey(path), path);
                var bundleName = _asset2Bundle[path];
                BundleWrap bundleWarp = GetOrLoadAssetBundleWithDepend(bundleName);
                // Assets in i18n bundles are looked up by file name only; assets in other bundles
                // are looked up by their full lower-cased path.
                if (Util.IsI18nAssetBundle(bundleName))
                {
                    asset = bundleWarp.LoadAsset(Path.GetFileName(path), t);
                }
                else
                {
                    asset = bundleWarp.LoadAsset(path, t);
                }
                Assert.IsTrue(asset != null, string.Format("资源不存在 {0}", path));
                // The wrap records the bundle, the path and the type, which DestroyAsset and the
                // unload sweeps read later.
                var wrap = new AssetWrap(asset, bundleWarp, path, t);
                _loadedAssets.Add(typePath, wrap);
            }
        }
        return asset;
    }

    /// <summary>
    /// Async form of LoadAsset. It always ends by calling the callback: with the asset, or with
    /// null when Const.UseAssetBundle is off.
    /// </summary>
    IEnumerator LoadAssetAsync(string path, Type t, Action<UnityEngine.Object> callback)
    {
        UnityEngine.Object asset = null;
        if (Const.UseAssetBundle)
        {
            path = path.ToLower();
            var typePath = Util.GetTypePath(path, t);

            // Waits while another coroutine loads the same type path, so that afterwards it finds
            // the finished entry in _loadedAssets.
            yield return new WaitWhile(() =>
            {
                return IsAsyncAssetLock(typePath);
            });

            if (_loadedAssets.ContainsKey(typePath))
            {
                var wrap = _loadedAssets[typePath];
                asset = wrap.GetAsset();
                if (asset == null)
                {
                    // The lock is taken before the throttle wait, so a second request for the same
                    // path queues on the lock rather than starting another load.
                    LockAsyncLoadAsset(typePath);

                    yield return new WaitWhile(() =>
                    {
                        // Throttle: with the default cap of 150 and 150 loads in flight, this
                        // waits until one of them decrements the count.
                        return _curAsyncLoadAssetNum >= _maxAsyncLoadAssetNum;
                    });
                    _curAsyncLoadAssetNum++;

                    var bundleName = _asset2Bundle[path];
                    BundleWrap bundleWarp = null;
                    yield return StartCoroutine(GetOrLoadAssetBundleWithDependAsync(bundleName, (BundleWrap result) =>
                    {
                        bundleWarp = result;
                    }));
                    yield return StartCoroutine(bundleWarp.LoadAssetCoroutine(path, t, (UnityEngine.Object result) =>
                    {
                        asset = result;
                    }));
                    wrap.ResetAsset(asset);

                    _curAsyncLoadAssetNum -= 1;
                    UnLockAsyncLoadAsset(typePath);
                }
            }
            else
            {
                // Same ordering as above: lock, throttle, load the bundle with its dependencies,
                // load the asset, cache it, then release the throttle slot and the lock.
                LockAsyncLoadAsset(typePath);

                yield return new WaitWhile(() =>
                {
                    return _curAsyncLoadAssetNum >= _maxAsyncLoadAssetNum;
                });
                _curAsyncLoadAssetNum++;

                AssetTrackLog("try load asset {0}", path);
                Assert.IsTrue(_asset2Bundle.ContainsKey(path), path);
                var bundleName = _asset2Bundle[path];
                BundleWrap bundleWarp = null;
                yield return StartCoroutine(GetOrLoadAssetBundleWithDependAsync(bundleName, (BundleWrap result) =>
                {
                    bundleWarp = result;
                }));
                yield return StartCoroutine(bundleWarp.LoadAssetCoroutine(path, t, (UnityEngine.Object result) =>
                {
                    asset = result;
                }));
                Assert.IsTrue(asset != null, string.Format("资源不存在 {0}", path));
                var wrap = new AssetWrap(asset, bundleWarp, path, t);
                _loadedAssets.Add(typePath, wrap);

                _curAsyncLoadAssetNum -= 1;
                UnLockAsyncLoadAsset(typePath);
            }
        }
        callback(asset);
    }

    private void DestroyAsset(AssetWrap asset)
    {
        // Removes the wrap from the cache before unloading it, so later requests for the same type
        // path load the asset again.
        var typePath = asset.GetTypePath();
        Assert.IsTrue(_loadedAssets.ContainsKey(typePath), typePath);
        _loadedAssets.Remove(typePath);

        asset.Unload();
    }

    /// <summary>
    /// Sweeps cached assets before the bundle sweep. It keeps preloaded assets and assets from the
    /// bundle of the scene being loaded, and destroys only wraps that report IsUnused.
    /// </summary>
    private void UnLoadAllAssetExcPreLoad()
    {
        if (!Const.UseAssetBundle)
        {
            _loadedAssets.Clear();
        }
        else
        {
            var curLoadSceneBundle = GetLoadSceneBundle();

            //keep preloaded assets in memory
            if (Const.CheckPreLoad && (_battlePreloadAssets.Count > 0 || _needPreloadAssets.Keys.Count > 0 || !string.IsNullOrEmpty(curLoadSceneBundle)) )
            {
                // The keys are copied first because DestroyAsset removes from _loadedAssets, and a
                // Dictionary cannot change while it is being enumerated.
                List<string> keyList = new List<string>(_loadedAssets.Keys);
                for (int i = 0; i < keyList.Count; i++)
                {
                    var key = keyList[i];
                    var assetWrap = _loadedAssets[key];
                    var path = assetWrap.GetPath();
                    if (_permanentPreloadAssets.Contains(path) || _battlePreloadAssets.ContainsKey(path) || _needPreloadAssets.ContainsKey(path) 
                        || assetWrap.GetRefBundle().GetName() == curLoadSceneBundle)
                    {
                        continue;
                    }

                    // Of the entries that are not protected, only wraps reporting IsUnused are
                    // destroyed; wraps still in use stay cached.
                    if (_loadedAssets[key].IsUnused())
                    {
                        DestroyAsset(assetWrap);
                    }
                }
            }
            else
            {
                // The table is emptied outright, without calling Unload on the wraps.
                _loadedAssets.Clear();
            }
        }
    }

    private void UnLoadAllBundleExcPreLoad()
    {
        // With bundle mode off, every cached wrap is released and the cache is emptied.
        if (!Const.UseAssetBundle)
        {
            var keys = new List<string>(_loadedAssetBundles.Keys);
            for (int i = 0; i < keys.Count; i++)
            {
                var key = keys[i];
                _loadedAssetBundles[key].Release(false);
            }
            _loadedAssetBundles.Clear();
        }
        else
        {
            //keep preloaded assets in memory
            var preBundleList = GetPreloadDepend();

            // preBundleList holds the preload bundles with their dependencies, plus the loading
            // scene's bundle and its dependencies.
            var keys = new List<string>(_loadedAssetBundles.Keys);
            var curLoadSceneBundle = GetLoadSceneBundle();

            List<BundleWrap> reserverList = new List<BundleWrap>();

            // Builds the root list of bundles to keep from that set and from the loading scene's
            // bundle, but only when Const.CheckPreLoad is set.
            for (int i = 0; i < keys.Count; i++)
            {
                var key = keys[i];
                var bundleWrap = _loadedAssetBundles[key];

                if (Const.CheckPreLoad)
                {
                    if (preBundleList.Contains(key) || bundleWrap.GetName() == curLoadSceneBundle)
                    {
                        reserverList.Add(bundleWrap);
                        continue;
                    }
                }
            }

            //强制释放全部
            if(isReleaseAllBunlde)
            {
                // Forced mode drops every cached bundle, including the reserved ones, and empties
                // the cache.
                keys = new List<string>(_loadedAssetBundles.Keys);
                for (int i = 0; i < keys.Count; i++)
                {
                    var key = keys[i];
                    var bundleWrap = _loadedAssetBundles[key];

                    if (bundleWrap != null)
                        bundleWrap.ReleaseForce(false);
                }
                _loadedAssetBundles.Clear();
            }
            else
            {
                // Otherwise, bundles that cannot be reached from the reserved list or from a
                // directly retained bundle are released.
                ReleaseCacheBundlesByCircleDetect(reserverList);
            }
        }
    }

    /// <summary>
    /// A retain count of 1 means only the cache's own Retain(false) is left, so the bundle is
    /// removed from the cache and released. Any higher count leaves it in place and returns false.
    /// </summary>
    public bool TryReleaseBundleFromCache(BundleWrap bundleWrap)
    {
        if(bundleWrap.GetRetainCount() == 1)
        {
            _loadedAssetBundles.Remove(bundleWrap.GetName());
            bundleWrap.Release(false);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Marks every bundle reachable from the roots through GetDependBundles with a breadth-first
    /// walk and force-releases all the others. The visited set stops the walk on dependency cycles,
    /// so bundles that only keep each other alive in a loop are still freed.
    /// </summary>
    public void ReleaseCacheBundlesByCircleDetect(List<BundleWrap> reserverList)
    {
        HashSet<BundleWrap> searchSet = new HashSet<BundleWrap>();
        List<BundleWrap> searchList = new List<BundleWrap>();

        searchList.AddRange(reserverList);

        foreach (var kv in _loadedAssetBundles)
        {
            BundleWrap bundle = kv.Value;
            // Any bundle with a direct retain is a root, alongside the reserved ones passed in.
            if (bundle.GetDirectRetainCount() > 0)
            {
                searchList.Add(bundle);
            }
        }

        // searchList doubles as the queue: start is the read index, and new dependencies are
        // appended to its end.
        int start = 0;
        while (start < searchList.Count)
        {
            BundleWrap curBundleWrap = searchList[start++];
            if (searchSet.Contains(curBundleWrap))
            {
                continue;
            }
            searchSet.Add(curBundleWrap);


            var dependedList = curBundleWrap.GetDependBundles();
            foreach (var depend in dependedList)
            {
                if (!searchSet.Contains(depend))
                {
                    searchList.Add(depend);
                }
            }
        }

        // Names are collected and removed only after the loop, because removing from
        // _loadedAssetBundles inside its foreach would throw.
        List<string> needRemoveKey = new List<string>();

        foreach (var kv in _loadedAssetBundles)
        {
            BundleWrap bundle = kv.Value;
            if (!searchSet.Contains(bundle))
            {
                needRemoveKey.Add(bundle.GetName());
                bundle.ReleaseForce(true);
            }
        }
        foreach (var key in needRemoveKey)
        {
            _loadedAssetBundles.Remove(key);
        }
    }

    /// <summary>
    /// Assets are swept before bundles, so the bundle sweep sees the state left once unused asset
    /// wraps have been unloaded.
    /// </summary>
    public void UnloadAllAssets()
    {
        UnLoadAllAssetExcPreLoad();
        UnLoadAllBundleExcPreLoad();
    }

    /// <summary>
    /// Returns the bundle of the scene being loaded right now. It returns null when bundle mode is
    /// off, there is no load-scene manager, it is idle, its target path is empty, or the path is
    /// not in the asset list.
    /// </summary>
    string GetLoadSceneBundle()
    {
        var mgr = ioo.loadSceneMgr;
        string curLoadSceneBundle = null;
        if (Const.UseAssetBundle && mgr && mgr.isLoading && !string.IsNullOrEmpty(mgr.targetScenePath))
        {
            var path = mgr.targetScenePath.ToLower();
            if(_asset2Bundle.ContainsKey(path))
            {
                curLoadSceneBundle = _asset2Bundle[path];
            }
        }
        return curLoadSceneBundle;
    }

    public void CheckUnusedAssets(bool limit = false)
    {
        // The limit test runs before each entry. After the 21st destroy, destroyCnt is 21, which
        // exceeds 20, so a limited sweep destroys at most 21 assets.
        const int limitDestroyAssetCnt = 20;
        var destroyCnt = 0;

        // The keys are copied because DestroyAsset removes entries while the loop runs.
        List<string> keyList = new List<string>(_loadedAssets.Keys);
        var curLoadSceneBundle = GetLoadSceneBundle();
        for (int i = 0; i < keyList.Count; i++)
        {
            if (limit && destroyCnt > limitDestroyAssetCnt)
                break;

            var key = keyList[i];
            var assetWrap = _loadedAssets[key];
            //skip some preload asset, need careful call UnloadPreloadAssets
            if (_needPreloadAssets.ContainsKey(assetWrap.GetPath()))
            {
                continue;
            }
            //skip asset that of loading scene
            if (!string.IsNullOrEmpty(curLoadSceneBundle) && assetWrap.GetRefBundle().GetName() == curLoadSceneBundle)
            {
                continue;
            }
            // Battle and permanent preload entries are not skipped here; they are destroyed
            // whenever IsUnused reports true.
            if ( assetWrap.IsUnused())
            {
                DestroyAsset(assetWrap);

                destroyCnt++;
            }
        }
    }
    //scene api
    public void LoadSceneAsset(string path)
    {
        if (!Const.UseAssetBundle)
            return;

        path = path.ToLower();
        var bundleName = _asset2Bundle[path];
        var bundleWrap = GetOrLoadAssetBundleWithDepend(bundleName);
        // Pins the scene bundle with Retain(true); UnloadSceneAsset undoes this with
        // Release(true).
        bundleWrap.Retain(true);
    }

    /// <summary>
    /// Async form of LoadSceneAsset: the bundle and its dependencies are loaded before the retain
    /// is taken.
    /// </summary>
    public IEnumerator LoadSceneAssetAsync(string path)
    {
        if (!Const.UseAssetBundle)
            yield break;

        path = path.ToLower();
        var bundleName = _asset2Bundle[path];

        BundleWrap bundleWrap = null;
        yield return StartCoroutine(GetOrLoadAssetBundleWithDependAsync(bundleName, (BundleWrap result) =>
        {
            bundleWrap = result;
        }));
        bundleWrap.Retain(true);
    }

    public void UnloadSceneAsset(string path)
    {
        if (!Const.UseAssetBundle)
            return;

        path = path.ToLower();
        var bundleName = _asset2Bundle[path];
        Debugger.Log("LoadedAssetBundles count:{0}", _loadedAssetBundles.Count);
        // The scene bundle must still be cached, or the assert fails.
        Assert.IsTrue(_loadedAssetBundles.ContainsKey(bundleName), string.Format("bundle name is not exist:{0}", bundleName));
        var bundleWrap = _loadedAssetBundles[bundleName];
        bundleWrap.Release(true);

        // After Release(true), the bundle leaves the cache only if the cache's own retain is all
        // that remains.
        TryReleaseBundleFromCache(bundleWrap);
    }


    public GameObject SpawnGameObject(string path)
    {
        return SpawnGameObject(path, false);
    }

    /// <summary>
    /// isCache true spawns through the prefab pool; otherwise a fresh instance is made unless the
    /// pool already knows the prefab.
    /// </summary>
    public GameObject SpawnGameObject(string path, bool isCache)
    {
        return GetGameObjectByPath(path, isCache);
    }

    public void SpawnGameObjectAsync(string path, Action<GameObject> callback)
    {
        SpawnGameObjectAsync(path, false, (go) =>
        {
            callback(go);
        });
    }

    public void SpawnGameObjectAsync(string path, bool isCache, Action<GameObject> callback)
    {
        StartCoroutine(GetGameObjectByPathAsync(path, isCache, (go) =>
        {
            callback(go);
        }));
    }

    /// <summary>
    /// Same as SpawnGameObjectAsync, but it takes a Util.VoidDelegateXArgs and wraps it in an
    /// Action.
    /// </summary>
    public void SpawnGameObjectAsyncLua(string path, Util.VoidDelegateXArgs callback)
    {
        SpawnGameObjectAsync(path, false, (go) =>
        {
            callback(go);
        });
    }

    public void SpawnGameObjectAsyncLua(string path, bool isCache, Util.VoidDelegateXArgs callback)
    {
        StartCoroutine(GetGameObjectByPathAsync(path, isCache, (go) =>
        {
            callback(go);
        }));
    }

    public GameObject SpawnGameObject(string path, Vector3 position, Quaternion rotation)
    {
        return SpawnGameObject(path, position, rotation, false);
    }

    /// <summary>
    /// Position is set in world space and rotation through localRotation; the two agree for an
    /// object that has no parent.
    /// </summary>
    public GameObject SpawnGameObject(string path, Vector3 position, Quaternion rotation, bool isCache)
    {
        GameObject go = GetGameObjectByPath(path, isCache);
        go.transform.position = position;
        go.transform.localRotation = rotation;
        return go;
    }

    //直接加载预制做实例化
    public GameObject SpawnGameObjectForNoBundle(string path)
    {
        // Bypasses bundles, the pool and tracking: the object comes from Resources and gets no
        // GameObjectTracker.
        GameObject asset = Resources.Load<GameObject>(path);
        asset = UnityEngine.Object.Instantiate(asset);

        return asset;
    }

    private void SpawnGameObjectAsync(string path, Vector3 position, Quaternion rotation, Action<GameObject> callback)
    {
        SpawnGameObjectAsync(path, position, rotation, false, (go) =>
        {
            callback(go);
        });
    }

    private void SpawnGameObjectAsync(string path, Vector3 position, Quaternion rotation, bool isCache, Action<GameObject> callback)
    {
        StartCoroutine(GetGameObjectByPathAsync(path, position, rotation, isCache, (go) =>
        {
            callback(go);
        }));
    }

    private GameObject GetGameObjectByPath(string path, bool isCache)
    {
        ProfileSample.BeginSample("GetGameObjectByPath {0}", path);
        GameObject go = null;
        var asset = LoadAsset(path, typeof(GameObject)) as GameObject;
        // A prefab the pool already knows is always spawned from the pool, even when isCache is
        // false.
        if (isCache || _poolMgr.Contains(asset))
        {
            go = _poolMgr.Spawn(asset);
        }
        else
        {
            go = UnityEngine.Object.Instantiate(asset);
        }
        Assert.IsNotNull(go, path);
        // A pooled object may already carry a tracker, so one is added only when it is missing;
        // each spawn then records the prefab on it.
        var tracker = go.GetComponent<GameObjectTracker>();
        if (tracker == null)
        {
            tracker = go.AddComponent<GameObjectTracker>();
        }
        tracker.AddReferenceAsset(asset);
        ProfileSample.EndSample();

        return go;
    }

    /// <summary>
    /// Async counterpart of GetGameObjectByPath, with the same pool choice and tracker step once
    /// the prefab has loaded.
    /// </summary>
    private IEnumerator GetGameObjectByPathAsync(string path, bool isCache, Action<GameObject> callback)
    {
        GameObject go = null;
        GameObject asset = null;
        yield return StartCoroutine(LoadAssetAsync(path, typeof(GameObject), (UnityEngine.Object result) =>
        {
            asset = result as GameObject;
        }));
        if (isCache || _poolMgr.Contains(asset))
        {
            go = _poolMgr.Spawn(asset);
        }
        else
        {
            go = UnityEngine.Object.Instantiate(asset);
        }
        Assert.IsNotNull(go, path);
        var tracker = go.GetComponent<GameObjectTracker>();
        if (tracker == null)
        {
            tracker = go.AddComponent<GameObjectTracker>();
        }
        tracker.AddReferenceAsset(asset);

        callback(go);
    }

    private IEnumerator GetGameObjectByPathAsync(string path, Vector3 position, Quaternion rotation, bool isCache, Action<GameObject> callback)
    {
        GameObject go = null;
        yield return StartCoroutine(GetGameObjectByPathAsync(path, isCache, (GameObject gameObject) =>
         {
             go = gameObject;
         }));
        go.transform.position = position;
        go.transform.localRotation = rotation;
        callback(go);
    }

    //克隆内置Prefab需要依赖Owner的引用计数
    public GameObject CloneInternalPrefab(GameObject owner, GameObject origin, Vector3 pos, Quaternion rot)
    {
        if (Const.TempDebug)
        {
            Debugger.Log("CloneInternalPrefab:Owner{0}, origin{1}", owner.name, origin.name);
        }

        // The owner must carry a tracker. The clone receives the owner's refAsset, not origin, so
        // it counts against the prefab the owner was spawned from.
        var tracker = owner.GetComponent<GameObjectTracker>();
        Assert.IsTrue(tracker != null);

        var newObj = UnityEngine.Object.Instantiate(origin, pos, rot) as GameObject;
        var newTracker = newObj.AddComponent<GameObjectTracker>();
        newTracker.AddReferenceAsset(tracker.refAsset as GameObject);

        return newObj;
    }

    public void DeSpawnGameObject(GameObject go)
    {
        // The default delay before destroying an object that is not pooled is 0.3 seconds.
        DeSpawnGameObject(go, 0.3f);
    }

    public void DeSpawnGameObject(GameObject go, float delayTime)
    {
        if (go == null)
        {
            Debugger.LogWarning("DeSpawnGameObject null gameobject");

            return;
        }

        // The pool takes back objects it manages; any object it refuses is hidden at once and
        // destroyed after delayTime seconds.
        if (!_poolMgr.Despawn(go))
        {
            go.SetActive(false);
            UnityEngine.Object.Destroy(go, delayTime);
        }
    }

    //raw resource load api
    public UnityEngine.Object SpawnRawResources(string path)
    {
        UnityEngine.Object rawResource = null;
        var t = typeof(UnityEngine.Object);
        var typePath = Util.GetTypePath(path, t);
        // The preload lookup uses the path exactly as given, while the preload methods store
        // results under the lower-cased path, so a hit needs a lower-case path.
        if (_preloadAsset.ContainsKey(typePath))
        {
            rawResource = _preloadAsset[typePath];
        }
        else
        {
            rawResource = LoadAsset(path, t);
        }
        return rawResource;
    }

    public UnityEngine.Object SpawnRawResources(string path, Type t)
    {
        // Prefabs must go through SpawnGameObject instead.
        Assert.IsTrue(t != typeof(GameObject));
        UnityEngine.Object rawResource = null;
        var typePath = Util.GetTypePath(path, t);
        if (_preloadAsset.ContainsKey(typePath))
        {
            rawResource = _preloadAsset[typePath];
        }
        else
        {
            rawResource = LoadAsset(path, t);
        }
        return rawResource;
    }

    public void DespawnRawResources(UnityEngine.Object obj)
    {
        //nothing to do
    }
    //预加载资源获取依赖，并保留当前正在加载场景的依赖项
    public HashSet<string> GetPreloadDepend()
    {
        // Collects the bundle of each general, battle and permanent preload path together with
        // each bundle's transitive dependencies, then does the same for the loading scene's
        // bundle. The assert requires every preload path to be in the asset list.
        var preBundleList = new HashSet<string>();

        var allPreNames = _needPreloadAssets.Keys.ToList();
        allPreNames.AddRange(_battlePreloadAssets.Keys.ToList());
        allPreNames.AddRange(_permanentPreloadAssets);

        foreach (var name in allPreNames)
        {
            Assert.IsTrue(_asset2Bundle.ContainsKey(name.ToLower()), name);
            var bundleName = _asset2Bundle[name.ToLower()];
            if (!preBundleList.Contains(bundleName))
            {
                preBundleList.Add(bundleName);
            }
            var needAdd = GetAllDependBundles(bundleName).Where(bundle => !preBundleList.Contains(bundle)).ToList();
            foreach (var addName in needAdd)
            {
                preBundleList.Add(addName);
            }
        }

        var curLoadSceneBundle = GetLoadSceneBundle();
        if(!string.IsNullOrEmpty(curLoadSceneBundle))
        {
            if (!preBundleList.Contains(curLoadSceneBundle))
            {
                preBundleList.Add(curLoadSceneBundle);
            }
            var needAdd = GetAllDependBundles(curLoadSceneBundle).Where(bundle => !preBundleList.Contains(bundle)).ToList();
            foreach (var addName in needAdd)
            {
                preBundleList.Add(addName);
            }
        }

        return preBundleList;
    }

    /// <summary>
    /// The first registration wins; a later call for the same path changes nothing.
    /// </summary>
    public void AddPreloadAsset(string path, Type t)
    {
        path = path.ToLower();
        if (!_needPreloadAssets.ContainsKey(path))
        {
            _needPreloadAssets.Add(path, new KeyValuePair<Type, int>(t, 1));
        }
    }

    /// <summary>
    /// Non-prefab entries always keep a count of 1. Prefab counts add up: registering a prefab with
    /// 3 and then with 2 leaves 5 instances to pre-spawn. A repeat call also replaces the stored
    /// type with t.
    /// </summary>
    public void AddPreloadAsset(string path, Type t, int count)
    {
        path = path.ToLower();
        if (!_needPreloadAssets.ContainsKey(path))
        {
            _needPreloadAssets.Add(path, new KeyValuePair<Type, int>(t, (t != typeof(GameObject) ? 1 : count)));
        }
        else
        {
            _needPreloadAssets[path] = new KeyValuePair<Type, int>(t, t != typeof(GameObject) ? 1 : _needPreloadAssets[path].Value + count);
        }
    }

    /// <summary>
    /// Handles one queued entry per call, taking the first key in the dictionary's enumeration
    /// order. Prefabs are pre-spawned into the pool and other types are stored in _preloadAsset;
    /// the entry then leaves the queue, so repeated calls drain it.
    /// </summary>
    public void PreloadOne()
    {
        var needLoads = _needPreloadAssets.Keys.ToList();
        if (needLoads.Count > 0)
        {
            var path = needLoads[0];
            var t = _needPreloadAssets[path].Key;
            var count = _needPreloadAssets[path].Value;
            var asset = LoadAsset(path, t);
            if (t == typeof(GameObject))
            {
                PreSpawnGameObject(path, asset as GameObject, count);
            }
            else
            {
                var typePath = Util.GetTypePath(path, t);
                // Dictionary.Add throws if the type path is already present, for example when a
                // path is preloaded, queued again and preloaded again without ClearPreload in
                // between.
                _preloadAsset.Add(typePath, asset);
            }
            _preloadAssetCount++;

            _needPreloadAssets.Remove(path);
        }
    }

    /// <summary>
    /// Async form of PreloadOne: it handles one entry at a time in the same way.
    /// </summary>
    public IEnumerator PreloadOneAsync()
    {
        var needLoads = _needPreloadAssets.Keys.ToList();
        if (needLoads.Count > 0)
        {
            var path = needLoads[0];
            var t = _needPreloadAssets[path].Key;
            var count = _needPreloadAssets[path].Value;

            UnityEngine.Object asset = null;
            yield return StartCoroutine(LoadAssetAsync(path, t, (UnityEngine.Object result) =>
            {
                asset = result;
            }));

            if (t == typeof(GameObject))
            {
                PreSpawnGameObject(path, asset as GameObject, count);
            }
            else
            {
                var typePath = Util.GetTypePath(path, t);
                _preloadAsset.Add(typePath, asset);
            }
            _preloadAssetCount++;

            _needPreloadAssets.Remove(path);
        }
    }

    /// <summary>
    /// Waits for battle preload, then starts an async load for every queued entry without removing
    /// it, yielding one frame after every 10th start; 25 entries yield after the 10th and the 20th.
    /// It ends when the finished count equals the queue size, so _preloadAssetCount must start at
    /// 0, and the queue must not change meanwhile, also because a Dictionary enumerator throws if
    /// the dictionary is modified across the yields.
    /// </summary>
    public IEnumerator PreloadAsync()
    {
        // With no battle entries, both counts are 0 and this passes at once.
        yield return new WaitUntil(() =>
        {
            return GetLoadBattlePreloadAssetCount() == GetTotalBattlePreloadAssetCount();
        });

        int iterCount = 0;
        foreach (var kv in _needPreloadAssets)
        {
            var path = kv.Key;
            var t = kv.Value.Key;
            var count = kv.Value.Value;

            UnityEngine.Object asset = null;
            StartCoroutine(LoadAssetAsync(path, t, (UnityEngine.Object result) =>
            {
                asset = result;

                if (t == typeof(GameObject))
                {
                    PreSpawnGameObject(path, asset as GameObject, count);
                }
                else
                {
                    var typePath = Util.GetTypePath(path, t);
                    _preloadAsset.Add(typePath, asset);
                }
                _preloadAssetCount++;
            }));


            iterCount++;
            if(iterCount % 10 == 0)
            {
                yield return null;
            }
        }

        yield return new WaitUntil(() =>
        {
            return GetLoadPreloadAssetCnt() == GetTotalPreloadAssetCnt();
        });
    }

    /// <summary>
    /// Empties the queue, the stored results and the counter; instances already pre-spawned into
    /// the pool stay there.
    /// </summary>
    public void ClearPreload()
    {
        _needPreloadAssets.Clear();
        _preloadAsset.Clear();
        _preloadAssetCount = 0;
    }

    /// <summary>
    /// The first registration wins, and the path is stored lower-cased.
    /// </summary>
    public void AddBattlePreloadAsset(string path, Type t)
    {
        path = path.ToLower();
        if (!_battlePreloadAssets.ContainsKey(path))
        {
            _battlePreloadAssets.Add(path, t);
        }
    }

    public void AddPermanentPreloadAsset(string path)
    {
        path = path.ToLower();
        if (!_permanentPreloadAssets.Contains(path))
        {
            _permanentPreloadAssets.Add(path);
        }
    }

    public void StartBattlePreload()
    {
        StartCoroutine(PreloadBattleAsync());
    }

    /// <summary>
    /// Starts an async load for every battle entry, yielding one frame after every 20th start, then
    /// waits until every callback has fired.
    /// </summary>
    public IEnumerator PreloadBattleAsync()
    {
        int iterCount = 0;
        foreach (var kv in _battlePreloadAssets)
        {
            var path = kv.Key;
            var t = kv.Value;

            StartCoroutine(LoadAssetAsync(path, t, (UnityEngine.Object result) =>
            {
                // Keeping each result here keeps the loaded object referenced until
                // ClearBattlePreload.
                _battleLoadedAssets.Add(result);
                _battlePreloadAssetCount++;
            }));

            iterCount++;
            if (iterCount % 20 == 0)
            {
                yield return null;
            }
        }

        yield return new WaitUntil(() =>
        {
            return GetLoadBattlePreloadAssetCount() == GetTotalBattlePreloadAssetCount();
        });
    }

    public int GetTotalBattlePreloadAssetCount()
    {
        return _battlePreloadAssets.Count;
    }

    public int GetLoadBattlePreloadAssetCount()
    {
        return _battlePreloadAssetCount;
    }

    public void ClearBattlePreload()
    {
        _battlePreloadAssetCount = 0;
        _battlePreloadAssets.Clear();
        _battleLoadedAssets.Clear();
    }

    /// <summary>
    /// All count instances are spawned before any is despawned, so the pool ends up holding count
    /// separate objects; a despawn delay of 0 returns them at once.
    /// </summary>
    private void PreSpawnGameObject(string path, GameObject asset, int count)
    {
        var newObjList = new List<GameObject>();

        for (int i = 0; i < count; i++)
        {
            newObjList.Add(SpawnGameObject(path, true));
        }

        for (int i = 0; i < count; i++)
        {
            DeSpawnGameObject(newObjList[i], 0);
        }
    }

    public int GetTotalPreloadAssetCnt()
    {
        return _needPreloadAssets.Count;
    }

    public int GetLoadPreloadAssetCnt()
    {
        return _preloadAssetCount;
    }

    /// <summary>
    /// Writes nothing until ActiveTrackLog has been called.
    /// </summary>
    public static void AssetTrackLog(string format, params object[] args)
    {
        if (_activeTrackLog)
        {
            ForceWriteAssetTrackLog(format, args);
        }
    }

    public static void ForceWriteAssetTrackLog(string format, params object[] args)
    {
        if (Const.UseAssetBundle)
        {
        }
    }

    public static void ActiveTrackLog()
    {
        _activeTrackLog = true;
    }

    /// <summary>
    /// Logs every cached asset type path and every cached bundle name in a single message.
    /// </summary>
    public void DumpAsset()
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine("======_loadAssets============");
        foreach (var key in _loadedAssets.Keys)
        {
            sb.AppendLine(key);
        }
        sb.AppendLine("=======_loadAssetBundle======");
        foreach (var key in _loadedAssetBundles.Keys)
        {
            sb.AppendLine(key);
        }

        Debugger.Log(sb.ToString());
    }
}
