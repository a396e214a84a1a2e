/*
 * Downloads asset bundles from an update server into persistent storage through a staged coroutine
 * pipeline that can be resumed. Reinvoke moves the shared UpdateInfo.state through each stage in
 * order: version check, asset list, remote, local and temp bundle lists, manifest, diff, size
 * totals, parallel downloads, then writing the version. A failing stage sets isError and returns
 * while the state still names that stage, so a later Reinvoke continues from there. Up to
 * ThreadLimit UpdateThread workers are polled once per frame; each keeps partial bytes in the
 * temporary cache and records them in tempVersion so a Range request can resume them. Invoke sets
 * the server url that the later stages build on, and pausing the app saves both lists before
 * resuming restarts the pipeline.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;


/// <summary>
/// 资源更新流程
/// 
/// CheckAppVersion : 读取本地版本号，远程版本号，新占位包，大更新。
/// UpdateAssetList : 更新资源清单文件。
/// </summary>
public class AssetUpdater : MonoBehaviour {
    private enum AppState { Normal, AppUpdate, AssetUpdate }

    const float Timeout = 20f;  // 20秒不计大小没反馈算超时
    /// <summary>
    /// ThreadLimit caps how many bundles download at once. ReloadLimit is how many md5-mismatch
    /// retries a bundle gets, and TimeoutLimit is how many stalls end it.
    /// </summary>
    const int ThreadLimit = 8;
    const int ReloadLimit = 5;
    const int TimeoutLimit = 5;
    private static AssetUpdater _instance;

    private static readonly string tempPath = Util.CombinePath(Const.temporaryCachePath, "resources"); //缓存路径
    private static readonly string dataPath = Util.CombinePath(Const.persistentDataPath, "resources"); //持久化路径
    private static readonly string streamingPath = Util.CombinePath(Const.streamingAssetsPath, "asset_bundle");
    /// <summary>
    /// localVersionPath lists the bundles already complete under dataPath. tempVersionPath lists
    /// the partial files under tempPath and is deleted once all downloads finish.
    /// </summary>
    private static readonly string localVersionPath = Util.CombinePath(dataPath, "asset_bundle_list.json");
    private static readonly string tempVersionPath = Util.CombinePath(tempPath, "asset_bundle_list.json");

    /// <summary>
    /// Lazily creates a GameObject to host the component. UpdateThread workers reach all shared
    /// state through this property.
    /// </summary>
    public static AssetUpdater Instance {
        get {
            if (_instance == null) {
                GameObject go = new GameObject("AssetUpdater");
                _instance = go.AddComponent<AssetUpdater>();
            }
            return _instance;
        }
    }
    /// <summary>
    /// Destroys both the component and its GameObject immediately and clears the static, so the
    /// next Instance access builds a fresh updater.
    /// </summary>
    public static void Release() {
        if (_instance != null) {
            GameObject go = _instance.gameObject;
            DestroyImmediate(_instance);
            DestroyImmediate(go);
            _instance = null;
        }
    }

    public bool isDone { get; private set; }
    
    /// <summary>
    /// Set by any stage that fails. Reinvoke checks it after every stage and stops, leaving
    /// updateInfo.state on the failed stage so a retry resumes there.
    /// </summary>
    private bool isError = false;

    private UpdateInfo updateInfo;

    private string url;                 // 更新服务器地址
    private string assetVersion;        // 服务器资源版本号
    private ABList localVersion;     // 本地资源文件列表
    private ABList remoteVersion;    // 服务器资源文件列表
    private ABList tempVersion;      // 临时缓存资源列表
    private List<string> bundleNeedUpdate; // 需更新的资源列表
    /// <summary>
    /// The request of the stage in progress; each stage sets it back to null when done.
    /// </summary>
    private UnityWebRequest request = null;    // 当前下载资源
    /// <summary>
    /// Appends the milliseconds elapsed since 1970 as a query string, so every version request has
    /// a distinct URL and a cached response is not reused.
    /// </summary>
    private string urlSuffix {
        get { return string.Format("?{0}", (DateTime.Now - new DateTime(1970, 1, 1, 0, 0, 0)).TotalMilliseconds); }
    }

    /// <summary>
    /// Active download workers; the list persists across calls to UpdateAssets.
    /// </summary>
    private List<UpdateThread> threads;

    private void Awake() {
        updateInfo = UpdateInfo.Instance;
    }

    /// <summary>
    /// Rejects a null or empty url, stores it for later stages, and resets the state to Runnable so
    /// Reinvoke starts again from the version check.
    /// </summary>
    public IEnumerator Invoke(string url) {
        if (string.IsNullOrEmpty(url)) {
            throw new ArgumentNullException("url");
        }
        this.url = url;

        updateInfo.state = UpdateInfo.UpdateState.Runnable;
        yield return StartCoroutine(Reinvoke());
    }

    /// <summary>
    /// Saves localVersion so that finished bundles are kept, and deletes the temp list so that
    /// partial files are not resumed. It then reruns the pipeline from the version check.
    /// </summary>
    public IEnumerator RestartUpdateAssets() {
        updateInfo.error = UpdateError.None;

        yield return new WaitForActionComplete(() => {
            if (localVersion != null) {
                File.WriteAllText(localVersionPath, Util.Object2Json(localVersion));
            }
            if (File.Exists(tempVersionPath)) {
                File.Delete(tempVersionPath);
            }
            updateInfo.state = UpdateInfo.UpdateState.Runnable;
        });

        yield return StartCoroutine(Reinvoke());
    }

    /// <summary>
    /// Each block runs only when the state matches and then advances the state to the next stage.
    /// Resuming at, for example, LoadLocalVersion therefore skips the earlier blocks and continues
    /// downward. CheckAppVersion picks its own next state: Ended, NeedAppUpdate or UpdateAssetList.
    /// </summary>
    public IEnumerator Reinvoke() {
        if (!Directory.Exists(tempPath)) {
            Directory.CreateDirectory(tempPath);
        }
        if (!Directory.Exists(dataPath)) {
            Directory.CreateDirectory(dataPath);
        }
        Debug.Log(updateInfo.state.ToString());

        isDone = false;
        isError = false;
        updateInfo.error = UpdateError.None;
        // Runnable is mapped onto the first real stage.
        if (updateInfo.state == UpdateInfo.UpdateState.Runnable) {
            updateInfo.state = UpdateInfo.UpdateState.CheckAssetVersion;
        }

        if (updateInfo.state == UpdateInfo.UpdateState.CheckAssetVersion) {
            yield return StartCoroutine(CheckAppVersion());
            if (isError) {
                yield break;
            }
        }

        if (updateInfo.state == UpdateInfo.UpdateState.UpdateAssetList) {
            yield return StartCoroutine(UpdateAssetList());
            if (isError) {
                yield break;
            }
            updateInfo.state = UpdateInfo.UpdateState.LoadRemoteVersion;
        }

        if (updateInfo.state == UpdateInfo.UpdateState.LoadRemoteVersion) {
            yield return StartCoroutine(LoadRemoteVersionFile());
            if (isError) {
                yield break;
            }
            updateInfo.state = UpdateInfo.UpdateState.LoadLocalVersion;
        }

        if (updateInfo.state == UpdateInfo.UpdateState.LoadLocalVersion) {
            yield return StartCoroutine(LoadLocalVersionFile());
            if (isError) {
                yield break;
            }
            updateInfo.state = UpdateInfo.UpdateState.LoadTempVersion;
        }

        if (updateInfo.state == UpdateInfo.UpdateState.LoadTempVersion) {
            yield return StartCoroutine(LoadTempVersionFile());
            if (isError) {
                yield break;
            }
            updateInfo.state = UpdateInfo.UpdateState.UpdateManifest;
        }

        if (updateInfo.state == UpdateInfo.UpdateState.UpdateManifest) {
            yield return StartCoroutine(UpdateManifest());
            if (isError) {
                yield break;
            }
            updateInfo.state = UpdateInfo.UpdateState.GenNeedUpdateList;
        }

        if (updateInfo.state == UpdateInfo.UpdateState.GenNeedUpdateList) {
            yield return StartCoroutine(GenNeedUpdateList());
            if (isError) {
                yield break;
            }
            updateInfo.state = UpdateInfo.UpdateState.CalculateInfo;
        }

        if (updateInfo.state == UpdateInfo.UpdateState.CalculateInfo) {
            yield return StartCoroutine(CalculateInfo());
            if (isError) {
                yield break;
            }
            updateInfo.state = UpdateInfo.UpdateState.Updating;
        }

        if (updateInfo.state == UpdateInfo.UpdateState.Updating) {
            yield return StartCoroutine(UpdateAssets());
            if (isError) {
                yield break;
            }
            updateInfo.state = UpdateInfo.UpdateState.WriteAssetVersion;
        }

        // Runs synchronously and finishes the pipeline.
        if (updateInfo.state == UpdateInfo.UpdateState.WriteAssetVersion) {
            WriteAssetVersion();
            updateInfo.state = UpdateInfo.UpdateState.Ended;
        }

        
        // When the app itself must be updated, all downloaded and partial resources are deleted so
        // that nothing from this app version remains.
        if (updateInfo.state == UpdateInfo.UpdateState.NeedAppUpdate) {
            if (Directory.Exists(dataPath)) {
                Directory.Delete(dataPath, true);
            }
            if (Directory.Exists(tempPath)) {
                Directory.Delete(tempPath, true);
            }

            Destroy(gameObject);
        }

        // The updater removes itself once the update has ended.
        if (updateInfo.state == UpdateInfo.UpdateState.Ended) {
            Destroy(gameObject);
        }

        yield break;
    }


    /// <summary>
    /// 读取本地存储和远程的版本文件
    /// </summary>
    /// <returns>远程版本是否比本地高.</returns>
    private IEnumerator CheckAppVersion() {
        Debugger.Log("正在读取本地版本号");
        // 读取本地资源版本号
        string appVersion = Application.version;
        // An app version of -1.-1.-1 skips the whole update and ends at once.
        if (appVersion == "-1.-1.-1") {
            Util.SetVersion(appVersion);
            updateInfo.state = UpdateInfo.UpdateState.Ended;

            yield break;
        }

        string resourcesVersion = appVersion;
        string localVersionFilePath = Util.CombinePath(dataPath, "version");

        // A resource version stored by an earlier update takes priority over the app version. If
        // NeedUpdate reports a difference in any part before the last, old resources are removed
        // instead. Example: stored "1.2.7" and app "1.3.0" give AppUpdate, so dataPath is cleared
        // and "1.3.0" is used.
        if (File.Exists(localVersionFilePath)) {
            resourcesVersion = File.ReadAllText(localVersionFilePath);
            if (NeedUpdate(resourcesVersion, appVersion) == AppState.AppUpdate) {
                Util.RemoveDirectory(dataPath);
                resourcesVersion = appVersion;
            }
        }

        Util.SetVersion(resourcesVersion);
        ioo.gameManager.SetVersionTip(resourcesVersion);

        // 读取远程资源版本号
        string remoteVersionPath = Util.CombinePath(RemoteConfig.GetVersionBaseUrl(), "version" + urlSuffix);
        Debugger.Log("正在读取远程版本号：{0}", remoteVersionPath);

        using (request = UnityWebRequest.Get(remoteVersionPath)) {
            yield return request.Send();

            UpdateError error = OnError(request);
            if (error != UpdateError.None) {
                updateInfo.error = error;
                updateInfo.errorName = "version";
                isError = true;
                yield break;
            }

            assetVersion = request.downloadHandler.text;
            Debugger.Log("版本号: local: {0}, remote: {1}", resourcesVersion, assetVersion);

            // Example with local "1.2.3": remote "1.2.5" leads to UpdateAssetList, remote "1.3.0"
            // leads to NeedAppUpdate, and an equal version leads to Ended.
            switch (NeedUpdate(resourcesVersion, assetVersion)) {
                case AppState.Normal: {
                        updateInfo.state = UpdateInfo.UpdateState.Ended;
                        break;
                    }
                case AppState.AppUpdate: {
                        updateInfo.state = UpdateInfo.UpdateState.NeedAppUpdate;
                        break;
                    }
                case AppState.AssetUpdate: {
                        updateInfo.state = UpdateInfo.UpdateState.UpdateAssetList;
                        break;
                    }
            }
        }
        request = null;
    }

    /// <summary>
    /// Compares the dot-separated parts as integers. A difference in any part before the last means
    /// AppUpdate, and a difference only in the last part means AssetUpdate. The part count comes
    /// from the first argument, and only equality is tested, so a lower remote version also
    /// triggers an update.
    /// </summary>
    AppState NeedUpdate(string appVersion, string remoteVersion) {
        string[] v1 = appVersion.Split('.');
        string[] v2 = remoteVersion.Split('.');

        int end = v1.Length;
        for (int i = 0; i < end - 1; i++) {
            if (int.Parse(v1[i]) != int.Parse(v2[i])) {
                return AppState.AppUpdate;
            }
        }

        if (int.Parse(v1[end - 1]) != int.Parse(v2[end - 1])) {
            return AppState.AssetUpdate;
        }
        return AppState.Normal;
    }

    /// <summary>
    /// Downloads asset_list.json and writes the raw bytes into dataPath; nothing in this stage
    /// parses it.
    /// </summary>
    IEnumerator UpdateAssetList() {
        string path = Util.CombinePath(url, "asset_bundle", "asset_list.json");
        Debugger.Log("UpdateAssetList: {0}", path);
        using (request = UnityWebRequest.Get(path)) {
            yield return request.Send();
            UpdateError error = OnError(request);
            if (error != UpdateError.None) {
                updateInfo.errorName = "asset_list.json";
                updateInfo.error = error;
                isError = true;
                yield break;
            }

            string target = Util.CombinePath(dataPath, "asset_list.json");
            string root = Path.GetDirectoryName(target);
            if (!Directory.Exists(root)) {
                Directory.CreateDirectory(root);
            }
            File.WriteAllBytes(target, request.downloadHandler.data);
            Debugger.Log("UpdateAssetList Finish");
        }

        request = null;
    }

    IEnumerator LoadRemoteVersionFile() {
        Debugger.Log("LoadRemoteVersionFile");
        // The remote bundle list is named by version: version "1.2.5" gives
        // asset_bundle_list_1_2_5.json.
        string fileName = string.Format("asset_bundle_list_{0}.json", assetVersion.Replace('.', '_'));
        string path = Util.CombinePath(url, "asset_bundle", fileName);
        Debugger.Log("pqw abListFile is: "+path);
        using (UnityWebRequest request = UnityWebRequest.Get(path)) {
            yield return request.Send();
            UpdateError error = OnError(request);
            if (error != UpdateError.None) {
                updateInfo.errorName = fileName;
                updateInfo.error = error;
                isError = true;
                yield break;
            }

            string content = request.downloadHandler.text;
            yield return new WaitForActionComplete(() => {
                remoteVersion = Util.Json2Object<ABList>(content);
            });
        }
        this.request = null;
    }

    IEnumerator LoadLocalVersionFile() {
        Debugger.Log("LoadLocalVersionFile");
        string content = null;
        string path = localVersionPath;
        if (File.Exists(path)) {
            yield return new WaitForActionComplete(() => {
                content = File.ReadAllText(path);
            });
        } else {
            path = Util.GetStreamAssetWWWPath(Util.CombinePath(Const.streamingAssetsPath, "asset_bundle", "asset_bundle_list.json"));
            using (WWW www = new WWW(path)) {
                yield return www;
                UpdateError error = OnError(www.error);
                if (error != UpdateError.None) {
                    updateInfo.errorName = "asset_bundle_list.json";
                    updateInfo.error = error;
                    isError = true;
                    yield break;
                }
                content = www.text;
            }
        }

        if (!string.IsNullOrEmpty(content)) {
            yield return new WaitForActionComplete(() => {
                localVersion = Util.Json2Object<ABList>(content);
            });
        } else {
            localVersion = new ABList();
        }
    }

    /// <summary>
    /// A missing temp list means there are no partial downloads to resume.
    /// </summary>
    IEnumerator LoadTempVersionFile() {
        Debugger.Log("LoadTempVersionFile");

        string path = tempVersionPath;
        yield return new WaitForActionComplete(() => {
            if (File.Exists(path)) {
                string content = File.ReadAllText(path);
                tempVersion = Util.Json2Object<ABList>(content);
            } else {
                tempVersion = new ABList();
            }
        });
    }

    /// <summary>
    /// Downloads the bundle named asset_bundle and overwrites its copy in dataPath.
    /// </summary>
    IEnumerator UpdateManifest() {
        string path = Util.CombinePath(url, "asset_bundle", "asset_bundle");
        Debugger.Log("UpdateManifest:{0}", path);
        using (UnityWebRequest request = UnityWebRequest.Get(path)) {
            yield return request.Send();
            UpdateError error = OnError(request);
            if (error != UpdateError.None) {
                updateInfo.errorName = "asset_bundle";
                updateInfo.error = error;
                isError = true;
                yield break;
            }

            byte[] bytes = request.downloadHandler.data;
            File.WriteAllBytes(Util.CombinePath(dataPath, "asset_bundle"), bytes);
            Debugger.Log("UpdateManifest finish");
        }
        this.request = null;
    }

    /// <summary>
    /// Runs in three passes. It deletes local files that are no longer in the remote list, and does
    /// the same for partial files, dropping entries only when the file existed. It then builds
    /// bundleNeedUpdate from the remote keys, minus those whose local md5 matches and minus names
    /// that resolve outside either root.
    /// </summary>
    IEnumerator GenNeedUpdateList() {
        Debugger.Log("GenNeedUpdateList");

        yield return new WaitForActionComplete(() => {
            List<string> removeList = new List<string>(localVersion.files.Keys);
            removeList.RemoveAll((string s) => remoteVersion.files.ContainsKey(s));
            string root = dataPath;
            for (int i = 0; i < removeList.Count; i++) {
                if (!IsUnderRoot(root, removeList[i])) {
                    continue;
                }
                string path = Util.CombinePath(root, removeList[i]);
                if (File.Exists(path)) {
                    File.Delete(path);
                    localVersion.files.Remove(removeList[i]);
                }
            }

            removeList = new List<string>(tempVersion.files.Keys);
            removeList.RemoveAll((string s) => remoteVersion.files.ContainsKey(s));
            root = tempPath;
            for (int i = 0; i < removeList.Count; i++) {
                if (!IsUnderRoot(root, removeList[i])) {
                    continue;
                }
                string path = Util.CombinePath(root, removeList[i]);
                if (File.Exists(path)) {
                    File.Delete(path);
                    tempVersion.files.Remove(removeList[i]);
                }
            }

            bundleNeedUpdate = new List<string>(remoteVersion.files.Keys);
            // Example: remote a(md5 X) and b(Y) against local a(X) and b(Z) leaves only b to
            // download.
            bundleNeedUpdate.RemoveAll((string s) => localVersion.files.ContainsKey(s) && localVersion.files[s].strmd5 == remoteVersion.files[s].strmd5);
            // A name that climbs out of a root, such as one starting with "../", is logged and
            // dropped.
            bundleNeedUpdate.RemoveAll((string s) => {
                if (IsUnderRoot(dataPath, s) && IsUnderRoot(tempPath, s)) {
                    return false;
                }
                Debugger.LogError("资源路径无效: {0}", s);
                return true;
            });
        });
        Debugger.Log("更新列表是否为空:{0}", bundleNeedUpdate == null);
    }

    /// <summary>
    /// Resolves root plus name to a full path and checks that it starts with the root's full path
    /// followed by a separator. The separator stops a sibling such as "resources2" from matching
    /// "resources". An empty name returns false, and an empty root means the current directory.
    /// </summary>
    private static bool IsUnderRoot(string root, string name) {
        if (string.IsNullOrEmpty(name)) {
            return false;
        }
        string rootFull = Path.GetFullPath(string.IsNullOrEmpty(root) ? "." : root)
            .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        string full = Path.GetFullPath(Util.CombinePath(root, name));
        return full.StartsWith(rootFull, StringComparison.Ordinal);
    }

    /// <summary>
    /// Resets the progress counters and sums the remote sizes of the queued bundles. Example: two
    /// bundles of 100 and 250 bytes give a totalSize of 350.
    /// </summary>
    IEnumerator CalculateInfo() {
        Debugger.Log("CalculateInfo");
        yield return new WaitForActionComplete(() => {
            updateInfo.bundleSize = 0;
            updateInfo.bundleSizeUpdated = 0;
            updateInfo.totalSizeUpdated = 0;
            updateInfo.numBundle = bundleNeedUpdate.Count;
            updateInfo.numBundleUpdated = 0;
            updateInfo.totalSize = 0;
            for (int i = 0; i < bundleNeedUpdate.Count; i++) {
                updateInfo.totalSize += remoteVersion.files[bundleNeedUpdate[i]].size;
            }
        });
    }

    /// <summary>
    /// Each frame it polls the unfinished workers, then starts new ones from the head of
    /// bundleNeedUpdate up to ThreadLimit. The loop ends once the queue is empty and every worker
    /// is done.
    /// </summary>
    IEnumerator UpdateAssets() {
        Debugger.Log("UpdateAssets: {0}", bundleNeedUpdate == null ? 0 : bundleNeedUpdate.Count);

        if (threads == null) {
            threads = new List<UpdateThread>();
        }

        while (bundleNeedUpdate.Count > 0 || threads.Where((UpdateThread thread)=>!thread.isDone).Count() > 0) {
            if (!updateInfo.isPause) {
                for (int i = 0; i < threads.Count; i++) {
                    if (!threads[i].isDone) {
                        threads[i].OnUpdate();
                    } else {
                        threads.RemoveAt(i);
                    }
                }

                // No new download starts once a worker has failed: the failed bundle it queued
                // again waits for the retry.
                while (threads.Count< ThreadLimit && bundleNeedUpdate.Count > 0 && updateInfo.error == UpdateError.None) {
                    // Init may finish at once when a partial file of full size is already cached.
                    UpdateThread thread = new UpdateThread();
                    thread.Init(bundleNeedUpdate[0]);
                    bundleNeedUpdate.RemoveAt(0);
                    threads.Add(thread);
                }
            }
            else {
                Debugger.Log("UpdateInfo.isPause = true");
            }


            // Any worker error stops the stage. The state stays Updating, so a later Reinvoke
            // resumes here with the requeued names.
            if (updateInfo.error != UpdateError.None) {
                isError = true;
                yield break;
            }
            yield return 0;
        }

        // Only logs bundles that are missing or whose md5 differs; this check does not fail the
        // stage.
        foreach (KeyValuePair<string, ABFileInfo> pair in remoteVersion.files) {
            if (!localVersion.files.ContainsKey(pair.Key)) {
                Debugger.LogError("文件丢失: {0}", pair.Key);
                continue;
            }
            ABFileInfo localInfo = localVersion.files[pair.Key];
            if (localInfo.strmd5 != pair.Value.strmd5) {
                Debugger.LogError("文件未更新: {0}", pair.Key);
            }
        }

        Debugger.Log("资源更新完成");
        // All partial data has been consumed, so the local list is saved and the temp list
        // deleted.
        yield return new WaitForActionComplete(() => {
            string path = localVersionPath;
            File.WriteAllText(path, Util.Object2Json(localVersion));
            path = tempVersionPath;
            if (File.Exists(path)) {
                File.Delete(path);
            }
        });

        Debugger.Log("ABList 文件写入完成");
    }

    /// <summary>
    /// Storing the remote version makes it the resource version that CheckAppVersion reads on the
    /// next run.
    /// </summary>
    void WriteAssetVersion() {
        Debugger.Log("WriteAssetVersion");
        File.WriteAllText(Util.CombinePath(dataPath, "version"), assetVersion);
        Util.SetVersion(assetVersion);
    }

    /// <summary>
    /// Clears the error flags, waits, then starts Reinvoke without waiting for it to finish.
    /// </summary>
    public IEnumerator WaitForReinvoke(float waitTime) {
        Debugger.Log("Begin WaitForReinvoke");
        isError = false;
        updateInfo.error = UpdateError.None;
        yield return new WaitForSeconds(waitTime);
        Debugger.Log("Finish WaitForReinvoke");
        StartCoroutine(Reinvoke());
    }

    /// <summary>
    /// On pause, aborts unfinished workers (which saves their bytes and requeues them), persists
    /// both lists and stops all coroutines. On resume, Reinvoke continues from the saved state.
    /// </summary>
    void OnApplicationPause(bool isPause) {
        Debugger.Log("OnApplicationPause:{0}", isPause);
        if (isPause) {
            updateInfo.isPause = true;

            // update state 队列
            if (updateInfo.state == UpdateInfo.UpdateState.Updating) {
                foreach (UpdateThread thread in threads) {
                    if (!thread.isDone) thread.Abort();
                }
                // Written to disk so that download progress survives if the app is killed while
                // paused.
                File.WriteAllText(tempVersionPath, Util.Object2Json(tempVersion));
                File.WriteAllText(localVersionPath, Util.Object2Json(localVersion));
            }
            StopAllCoroutines();

        }
        else {
            updateInfo.isPause = false;
            StartCoroutine(Instance.Reinvoke());
        }
    }

    /// <summary>
    /// Maps the two listed message texts to ConnectFailure. Any other non-empty message is logged
    /// and becomes UnknownError.
    /// </summary>
    UpdateError OnError(string error) {
        if (string.IsNullOrEmpty(error)) {
            return UpdateError.None;
        }
        else if (error == "Failed to receive data") {
            return UpdateError.ConnectFailure;
        } else if (error == "Cannot connect to destination host") {
            return UpdateError.ConnectFailure;
        }
        Debugger.LogError(error);
        return UpdateError.UnknownError;
    }

    /// <summary>
    /// 0, 200 and 206 count as success; 206 is the HTTP partial-content reply to a Range request.
    /// The listed negative codes map to specific errors, and anything else, such as an HTTP 404, is
    /// UnknownError.
    /// </summary>
    UpdateError OnError(long code) {
        switch (code) {
            case (0):
            case (200):
            case (206):
                return UpdateError.None;
            case (-1001):
                return UpdateError.Timeout;
            case (-1004):
                return UpdateError.ConnectFailure;
            case (-1005):
                return UpdateError.KeepAliveFailure;
            case (-1009):
                return UpdateError.KeepAliveFailure;

        }
        return UpdateError.UnknownError;
    }

    /// <summary>
    /// A transport error takes precedence over the response code.
    /// </summary>
    UpdateError OnError(UnityWebRequest request) {
        return request.isError ? OnError(request.error) : OnError(request.responseCode);
    }

    /// <summary>
    /// A per-bundle download state machine with no thread of its own; UpdateAssets drives it by
    /// calling OnUpdate each frame. The constructor marks it done until Init starts a request.
    /// </summary>
    private sealed class UpdateThread {
        
        public string name { get; private set; }
        UnityWebRequest request = null;    // 当前下载资源
        /// <summary>
        /// All bytes received so far, including those loaded back from the partial file.
        /// </summary>
        List<byte> byteDownload;        // 下载缓存
        string tempPath;         // 更新缓存路径
        string remotePath;       // 更新远程路径
        string targetPath;       // 更新目标路径
        int reloadCount;
        public bool isDone { get; private set; }

        public UpdateThread() {
            isDone = true;
        }
        /// <summary>
        /// The remote file name is the bundle name plus "." plus its remote md5, so "ui/main" with
        /// md5 "abc" is fetched as "ui/main.abc". The counters are reset here rather than in Reset,
        /// so they accumulate across retries.
        /// </summary>
        public void Init(string name) {
            this.name = name;
            reloadCount = 0;
            timeoutCount = 0;
            tempPath = Util.CombinePath(AssetUpdater.tempPath, name);
            remotePath = Util.CombinePath(AssetUpdater.Instance.url, "asset_bundle", 
                string.Format("{0}.{1}", name, AssetUpdater.Instance.remoteVersion.files[name].strmd5));
            targetPath = Util.CombinePath(AssetUpdater.dataPath, name);

            Reset();
        }

        /// <summary>
        /// Resumes from the partial file only when tempVersion records the same md5 as the remote
        /// list. A file of exactly full size goes straight to OnSuccess, and a larger one is
        /// discarded. Otherwise a Range header asks for the rest: a 1000-byte bundle with 400 bytes
        /// saved requests "bytes=400-".
        /// </summary>
        void Reset() {
            isDone = false;
            preFrameBytes = 0;
            request = UnityWebRequest.Get(remotePath);
            //记录数据
            if (File.Exists(tempPath) && AssetUpdater.Instance.tempVersion.files.ContainsKey(name)
                && AssetUpdater.Instance.tempVersion.files[name].strmd5 == AssetUpdater.Instance.remoteVersion.files[name].strmd5) {
                byteDownload = new List<byte>(File.ReadAllBytes(tempPath));

                if (byteDownload.Count == AssetUpdater.Instance.remoteVersion.files[name].size) {
                    OnSuccess();
                    return;
                }
                else if (byteDownload.Count > AssetUpdater.Instance.remoteVersion.files[name].size) {
                    RemoveTempData();
                    byteDownload.Clear();
                }
                else {
                    request.SetRequestHeader("Range", string.Format("bytes={0}-", byteDownload.Count));
                }
            }
            else {
                RemoveTempData();
                byteDownload = new List<byte>();
            }

            // The stall clock starts when the request is sent.
            preFrameTime = Time.realtimeSinceStartup;
            request.Send();
        }
        float preFrameTime;
        int timeoutCount;
        /// <summary>
        /// When the request completes, success goes to the md5 check and Timeout counts as a stall.
        /// Any other error saves the partial bytes, requeues the bundle and publishes the error,
        /// which stops UpdateAssets.
        /// </summary>
        public void OnUpdate() {
            if (request.isDone) {
                UpdateError error = AssetUpdater.Instance.OnError(request);
                if (error == UpdateError.None) {
                    OnSuccess();
                }
                else if (error == UpdateError.Timeout) {
                    OnTimeout();
                }
                else {
                    SaveTempData();
                    AssetUpdater.Instance.bundleNeedUpdate.Add(name);
                    AssetUpdater.Instance.updateInfo.errorName = name;
                    AssetUpdater.Instance.updateInfo.error = error;
                    isDone = true;
                }
            }
            else {
                // 检查超时
                if (preFrameBytes != request.downloadedBytes) {
                    preFrameBytes = request.downloadedBytes;
                    preFrameTime = Time.realtimeSinceStartup;
                }
                // The stall clock restarts whenever downloadedBytes changes, so a slow download
                // that keeps making progress never times out.
                if (Time.realtimeSinceStartup - preFrameTime >= Timeout) {
                    OnTimeout();
                }
            }
        }

        /// <summary>
        /// Appends the last response to the earlier bytes, verifies the md5 of the whole, writes
        /// the file to dataPath and records it in localVersion and the progress counters. On a
        /// mismatch the partial file is already gone, so Reset restarts from zero. Retries 1 to 5
        /// run, and the sixth mismatch requeues the bundle and reports Md5Error.
        /// </summary>
        void OnSuccess() {
            byteDownload.AddRange(request.downloadHandler.data);
            request.Dispose();
            request = null;
            byte[] tBytes = byteDownload.ToArray();
            RemoveTempData();
            string md5 = Util.md5ByteArray(tBytes);
            ABFileInfo remoteInfo = AssetUpdater.Instance.remoteVersion.files[name];
            if (md5 == remoteInfo.strmd5) {
                string root = Path.GetDirectoryName(targetPath);
                if (!Directory.Exists(root)) {
                    Directory.CreateDirectory(root);
                }
                File.WriteAllBytes(targetPath, tBytes);
                AssetUpdater.Instance.localVersion.files[name] = remoteInfo;
                AssetUpdater.Instance.updateInfo.totalSizeUpdated += tBytes.Length;
                AssetUpdater.Instance.updateInfo.numBundleUpdated += 1;
                isDone = true;
                Debugger.Log("更新完成: {0}", name);
            }
            else {
                reloadCount++;
                if (reloadCount <= ReloadLimit) {
                    Reset();
                }
                else {
                    AssetUpdater.Instance.bundleNeedUpdate.Add(name);
                    isDone = true;
                    AssetUpdater.Instance.updateInfo.errorName = name;
                    AssetUpdater.Instance.updateInfo.error = UpdateError.Md5Error;
                }
            }
        }

        UInt64 preFrameBytes;
        /// <summary>
        /// Saves the bytes received so far, then retries with a Range request. The first four
        /// timeouts retry, and the fifth requeues the bundle and reports CustomTimeout.
        /// </summary>
        void OnTimeout() {
            SaveTempData();
            timeoutCount++;
            if (timeoutCount >= TimeoutLimit) {
                AssetUpdater.Instance.bundleNeedUpdate.Add(name);
                isDone = true;
                AssetUpdater.Instance.updateInfo.errorName = name;
                AssetUpdater.Instance.updateInfo.error = UpdateError.CustomTimeout;
            }
            else {
                Reset();
            }
        }

        /// <summary>
        /// Aborts a running request, merges its bytes into byteDownload, rewrites the whole partial
        /// file and records the remote entry in tempVersion so Reset can resume. Nulling the
        /// request means a second call returns early instead of appending the same bytes again.
        /// </summary>
        void SaveTempData() {
            if (request == null) {
                return;
            }
            if (!request.isDone) {
                request.Abort();
            }
            byteDownload.AddRange(request.downloadHandler.data);
            request.Dispose();
            request = null;
            string root = Path.GetDirectoryName(tempPath);
            if (!Directory.Exists(root)) {
                Directory.CreateDirectory(root);
            }
            RemoveTempData();
            File.WriteAllBytes(tempPath, byteDownload.ToArray());
            AssetUpdater.Instance.tempVersion.files[name] = AssetUpdater.Instance.remoteVersion.files[name];
            Debugger.Log("更新中断：{0}", name);
        }

        /// <summary>
        /// Deletes the partial file and sets the tempVersion entry's value to null rather than
        /// removing the key.
        /// </summary>
        void RemoveTempData() {
            if (File.Exists(tempPath)) {
                File.Delete(tempPath);
            }
            AssetUpdater.Instance.tempVersion.files[name] = null;
        }

        /// <summary>
        /// Used when the app pauses: saves progress, then returns the bundle to the queue.
        /// </summary>
        public void Abort() {
            SaveTempData();
            AssetUpdater.Instance.bundleNeedUpdate.Add(name);
            isDone = true;
            
        }
    }
}
