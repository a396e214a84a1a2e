/*
 * Drives a scene switch in stages. First a loading view (bar or cloud) is shown, and a Lua begin
 * hook runs once the battle preload counts match. Later, StartLoadEmptyScene loads the empty
 * scene, whose arrival releases the previous scene's assets and starts the asynchronous load of
 * the target scene, after which queued preload assets are loaded and unused assets collected.
 * SceneManager.sceneLoaded routes both arrivals through OnSceneWasLoaded. Update, enabled only
 * between StartLoadScene and LoadSceneEnd, polls flags written by the coroutines to advance the
 * bar and end the load, and the view is released two frames after its finish callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadSceneMgr : MonoBehaviour
{
    /// <summary>
    /// The three weights split the bar: 0.1 once the empty scene is in, up to 0.3 more while the
    /// target scene loads, and up to 0.5 more during preloading; the last 0.1 comes only from the
    /// final SetProcessBar(1f).
    /// </summary>
    private readonly float LOADING_PERCENT_EMPTY = 0.1f;
    private readonly float LOADING_PERCENT_SCENE = 0.3f;
    private readonly float LOADING_PERCENT_PRELOAD = 0.5f;
    /// <summary>
    /// Holds the scene bundle path loaded by LoadTargetScene so the next switch can release it; it
    /// is only set when asset bundles are in use.
    /// </summary>
    private string _currentScene = string.Empty;
    private string _targetScene = string.Empty;
    private string _targetScenePath = string.Empty;
    public bool isLoading => _isLoading;

    private const string BAR_ASSET = "Assets/UI/res/prefab/PnlSceneLoading.prefab";

    private bool _isDestroyLoading = false;
    private bool _isFinishLoadEmpty = false;
    private bool _isPreloading;
    private bool _isFinishLoading = false;
    private float _loadingPercent = 0f;
    private bool _isLoading;
    private bool _isAllFinish = false;
    public LoadProcessBase LoadProcess => _loadProcess;
    private LoadProcessBase _loadProcess;
    public string targetScenePath => _targetScenePath;

    private bool _usingCloud = false;

    /// <summary>
    /// Builds the bar view and, when a parent is given, stretches it to fill the parent's rect with
    /// zero offsets; DontDestroyOnLoad is there so it outlives the empty-scene and target-scene
    /// loads it has to cover.
    /// </summary>
    private LoadProcessBase GetBarProcess(string texturePath, string spineAnimPath, GameObject parent, string effectPath, string guideRes)
    {
        GameObject go = ioo.resourceManager.SpawnGameObject(BAR_ASSET);
        if (parent)
        {
            go.transform.SetParent(parent.transform, false);

            var rt = go.transform.GetComponent<RectTransform>();
            rt.anchorMin = Vector2.zero;
            rt.anchorMax = Vector2.one;
            rt.pivot = Vector2.one * 0.5f;
            rt.localPosition = Vector3.zero;
            rt.sizeDelta = Vector2.zero;

            go.transform.localScale = Vector3.one;
        }
        GameObject.DontDestroyOnLoad(go);

        SceneBarProcess barProcess = Util.AddComponent<SceneBarProcess>(go);
        barProcess.SetBackGround(texturePath);
        barProcess.ShowEffect(effectPath);
        barProcess.SetGuideBackGround(guideRes);

        return barProcess;
    }

    /// <summary>
    /// Uses the same prefab as the bar but attaches the cloud behaviour; it is neither parented nor
    /// given a background.
    /// </summary>
    private LoadProcessBase GetCouldProcess()
    {
        GameObject go = ioo.resourceManager.SpawnGameObject(BAR_ASSET);
        GameObject.DontDestroyOnLoad(go);
        return Util.AddComponent<SceneCloudProcess>(go);
    }


    Dictionary<string, int> _preloadPrefabs = new Dictionary<string, int>();

    /// <summary>
    /// Accumulates a count per resource name, starting from zero on first use; AddPreLoadRes("a",
    /// 2) followed by AddPreLoadRes("a", 3) leaves 5.
    /// </summary>
    public void AddPreLoadRes(string resName, int cnt)
    {
        if (!_preloadPrefabs.ContainsKey(resName))
        {
            _preloadPrefabs.Add(resName, 0);
        }

        _preloadPrefabs[resName] += cnt;
    }

    private void Start()
    {
        // Update stays off until StartLoadScene, since its flag polling only matters during a
        // load; the sceneLoaded handler is called either way.
        this.enabled = false;
        SceneManager.sceneLoaded += OnSceneWasLoaded;
    }

    public void StartLoadScene(string sceneName, string texturePath, bool usingCloud, string spineAnimPath, GameObject parent, string effectPath, string guideRes)
    {
        // A second request while a load is running is ignored rather than queued.
        if (_isLoading)
        {
            return;
        }

        _isLoading = true;
        _isFinishLoading = false;
        _isDestroyLoading = false;
        _isAllFinish = false;
        _loadSceneOp = null;
        // Enabling turns on the Update polling that advances the bar and ends the load.
        this.enabled = true;
        Debug.LogFormat("开始加载场景:{0}", sceneName);
        _targetScene = sceneName;
        // For example, "battle" gives "Assets/Scenes/battle/battle.unity"; this path is the key
        // for loading and releasing the scene bundle.
        _targetScenePath = "Assets/Scenes/" + _targetScene + "/" + _targetScene + ".unity";

        _usingCloud = usingCloud;
        ShowProcess(texturePath, usingCloud, spineAnimPath, parent, effectPath, guideRes);

        // For the cloud view, LoadSceneBegin is called when the enter animation ends.
        _loadProcess.Begin(LoadSceneBegin);
    }

    public void ShowProcess(string texturePath, bool usingCloud, string spineAnimPath, GameObject parent, string effectPath, string guideRes)
    {
        // An existing view is reused as is, which happens when a new load starts within the two
        // frames before HideLoadingProcess releases the old one.
        if (_loadProcess)
        {
            return;
        }

        if (usingCloud)
        {
            _loadProcess = GetCouldProcess();
        }
        else
        {
            _loadProcess = GetBarProcess(texturePath, spineAnimPath, parent, effectPath, guideRes);
        }
    }
    
    /// <summary>
    /// Only releases the view when no load is running; calling it mid-load trips an assertion
    /// instead.
    /// </summary>
    public void CheckHideProcess()
    {
        if (!_isLoading)
        {
            HideProcess();
        }
        else
        {
            UnityEngine.Assertions.Assert.IsTrue(false, "load scene is loading, hide process error");
        }
    }

    void HideProcess()
    {
        if (_loadProcess == null)
        {
            return;
        }

        ioo.resourceManager.DeSpawnGameObject(_loadProcess.gameObject);
        _loadProcess = null;
    }


    void LoadSceneBegin()
    {
        StartCoroutine(WaitBegin());
    }

    IEnumerator WaitBegin()
    {
        // Waits one frame, then until every battle preload asset counted by the resource manager
        // has loaded, before telling Lua the load may begin.
        yield return 1;
        yield return new WaitUntil(() =>
        {
            return ioo.resourceManager.GetLoadBattlePreloadAssetCount() == ioo.resourceManager.GetTotalBattlePreloadAssetCount();
        });

        ioo.gameManager.CallLuaMethod("OnLoadSceneBegin");
    }

    public void StartLoadEmptyScene()
    {
        Debug.Log("正在加载empty场景");

        // Unused-asset checks stay off until EnterTargetScene turns them back on; the load is
        // synchronous, and its sceneLoaded event starts OnLoadTempEmptyScene.
        ioo.resourceManager.SetCheckUnuseAssets(false);
        ioo.batchManager.ClearAll();
        SceneManager.LoadScene(kTempEmptySceneName);
    }

    void LoadSceneEnd()
    {
        // Disabling stops later Updates, but the rest of the current UpdateProcessBar call still
        // runs and sees _isAllFinish, filling the bar to 1.
        this.enabled = false;

        _targetScene = string.Empty;
        _targetScenePath = string.Empty;
        ioo.gameManager.CallLuaMethod("OnLoadSceneFinish");

        _isAllFinish = true;
    }

    const string kTempEmptySceneName = "empty";

    IEnumerator OnLoadTempEmptyScene()
    {
        Debug.Log("开始释放上一个场景的资源");

        // 卸载上一个场景
        if (!string.IsNullOrEmpty(_currentScene) && _currentScene != _targetScenePath)
        {
            // The previous scene bundle is kept when the new target has the same path, as when the
            // same scene is loaded again.
            ioo.resourceManager.UnloadSceneAsset(_currentScene);
            _currentScene = string.Empty;
        }
        // 卸载资源
        ioo.resourceManager.UnloadAllAssets();

        // While the debug draw reports the scene as stopped, the switch holds here one frame at a
        // time.
        if (DebugDraw.Ins.IsSceneStop())
        {
            Debugger.Log("<color=#00ff00ff>场景暂停中</color>");
            while (DebugDraw.Ins.IsSceneStop())
            {
                yield return null;
            }
        }

        yield return null;
        // This flag makes UpdateProcessBar show the 0.1 mark once and then clear it.
        _isFinishLoadEmpty = true;
        StartCoroutine(LoadTargetScene());
    }

    /// <summary>
    /// Set from the sceneLoaded handler and consumed by the next Update, which starts the preload
    /// coroutine.
    /// </summary>
    bool _startLoadTargetScene = false;
    void OnLevelLoadTargetScene()
    {
        _startLoadTargetScene = true;
    }

    private AsyncOperation _loadSceneOp = null;

    IEnumerator LoadTargetScene()
    {
        // The scene bundle is loaded first only when asset bundles are used and the scene is not
        // in kSpecScenes; other scenes load by name alone.
        if (Const.UseAssetBundle && !Const.kSpecScenes.ContainsKey(_targetScene))
        {
            if (Const.LoadAssetsAsync)
            {
                yield return StartCoroutine(ioo.resourceManager.LoadSceneAssetAsync(_targetScenePath));
            }
            else
            {
                ioo.resourceManager.LoadSceneAsset(_targetScenePath);
            }
            _currentScene = _targetScenePath;
        }

        Debugger.Log("begin load scene async {0}", _targetScene);
        // The operation is kept so UpdateProcessBar can read its progress; HideLoadingProcess
        // clears it.
        _loadSceneOp = SceneManager.LoadSceneAsync(_targetScene);
        yield return _loadSceneOp;
    }

    public void PreloadSceneAssets(string sceneName)
    {
        Debugger.Log("StartPreloadSceneAssets");
        // Only "firstbattle" has a preload list; its comma-separated bundle names go to the
        // resource manager as an array.
        if (sceneName == "firstbattle")
        {
            string preLoadAssetBundleNames = Const.firstBattlePreloadAssetBundleNames;
            string[] names = preLoadAssetBundleNames.Split(new char[] { ',' });
            ioo.resourceManager.StartPreloadAssetBundleAsyncByList(names);
        }
    }

    public void StopPreloadSceneAssets()
    {
        Debugger.Log("StopPreloadSceneAssets");
        ioo.resourceManager.StopPreloadAssetBundleAsyncByList();
    }

    void UpdateCloudBar()
    {
        // Mirrors UpdateProcessBar for the cloud view without progress values: the frame that sees
        // _isFinishLoading only sets _isDestroyLoading, and the next one ends the load and starts
        // the exit animation.
        if (!_isLoading || !_usingCloud)
        {
            return;
        }

        if (_isDestroyLoading)
        {
            LoadSceneEnd();
            _loadProcess.Finish(CallHideLoadingProcess);
        }

        if (_isFinishLoading)
        {
            _isDestroyLoading = true;
        }
    }

    private void Update()
    {
        // The flag hand-off moves the preload coroutine start out of the sceneLoaded callback into
        // Update.
        if (_startLoadTargetScene)
        {
            _startLoadTargetScene = false;
            StartCoroutine(LoadTargetSceneAsset());
        }

        UpdateProcessBar();
        UpdateCloudBar();
    }

    private void UpdateProcessBar()
    {
        if (!_isLoading || _usingCloud)
        {
            return;
        }

        // Runs one Update after _isFinishLoading is seen, so the bar gets that frame before the
        // end sequence.
        if (_isDestroyLoading)
        {
            LoadSceneEnd();
            _loadProcess.Finish(CallHideLoadingProcess);
        }

        if (_isFinishLoadEmpty)
        {
            _loadingPercent = LOADING_PERCENT_EMPTY;
            _loadProcess.SetProcessBar(_loadingPercent);
            _isFinishLoadEmpty = false;
        }

        if (_loadSceneOp != null)
        {
            if (!_loadSceneOp.isDone)
            {
                // For example, a progress of 0.5 gives 0.1 + 0.5 * 0.3 = 0.25.
                _loadingPercent = LOADING_PERCENT_EMPTY + _loadSceneOp.progress * LOADING_PERCENT_SCENE;
                _loadProcess.SetProcessBar(_loadingPercent);
            }
        }

        if (_isPreloading)
        {
            int loadAssetCnt = ioo.resourceManager.GetLoadPreloadAssetCnt();
            int totalAssetCnt = ioo.resourceManager.GetTotalPreloadAssetCnt();
            // An empty preload list counts as complete, which avoids dividing by zero; 3 of 4
            // assets loaded gives 0.1 + 0.3 + 0.75 * 0.5 = 0.775.
            float percent = totalAssetCnt == 0 ? 1.0f : ((float)loadAssetCnt) / ((float)totalAssetCnt);
            _loadingPercent = LOADING_PERCENT_EMPTY + LOADING_PERCENT_SCENE +
                                   percent * LOADING_PERCENT_PRELOAD;
            _loadProcess.SetProcessBar(_loadingPercent);
        }

        if (_isFinishLoading)
        {
            _isDestroyLoading = true;
        }

        if (_isAllFinish)
        {
            _loadProcess.SetProcessBar(1f);
        }
    }

    IEnumerator LoadTargetSceneAsset()
    {
        Debugger.Log("begin pre load assets");
        // Preloading must finish before EnterTargetScene, whose flag ends the load.
        yield return StartCoroutine(LoadAllPreloadAssets());
        Debugger.Log("finish pre load assets");
        yield return StartCoroutine(EnterTargetScene());
    }

    IEnumerator EnterTargetScene()
    {
        Debugger.Log("begin enter target scene");
        // Unused assets are unloaded and collected before the checks are re-enabled and
        // _isFinishLoading is set.
        yield return Resources.UnloadUnusedAssets();
        GC.Collect();
        ioo.resourceManager.SetCheckUnuseAssets(true);
        ioo.resourceManager.CheckUnusedAssets(false);
        _isFinishLoading = true;
    }

    void CallHideLoadingProcess()
    {
        // Clearing _isLoading before the view is released lets a new StartLoadScene run during the
        // wait.
        _isLoading = false;

        //回收GameObject
        StartCoroutine(HideLoadingProcess());
    }

    IEnumerator HideLoadingProcess()
    {
        // Two end-of-frame waits delay the release; if a new load began meanwhile, the view is
        // left for it to reuse.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        _loadSceneOp = null;

        if (!_isLoading)
        {
            HideProcess();
        }
    }

    IEnumerator LoadAllPreloadAssets()
    {
        Debugger.Log("开始预加载资源");
        _isPreloading = true;

        int totalCnt = ioo.resourceManager.GetTotalPreloadAssetCnt();
        // Outside the Windows player, async loading uses the resource manager's coroutine;
        // otherwise PreloadOne is called once per counted asset within one frame.
        if (Const.LoadAssetsAsync && Application.platform != RuntimePlatform.WindowsPlayer)
        {
            yield return StartCoroutine(ioo.resourceManager.PreloadAsync());
            yield return 0;
        }
        else
        {
            for (int i = 0; i < totalCnt; ++i)
            {
                ioo.resourceManager.PreloadOne();
            }
        }

        _isPreloading = false;

        Debugger.Log("load assets done");
    }

    void OnSceneWasLoaded(Scene scene, LoadSceneMode loadMode)
    {
        // The active scene's name is used rather than the parameter; a single-mode load makes the
        // new scene active. A name matching neither the empty nor the target scene trips an
        // assertion.
        string sceneName = SceneManager.GetActiveScene().name;
        Debugger.Log("load scene finish {0}", sceneName);

        if (sceneName == kTempEmptySceneName)
        {
            StartCoroutine(OnLoadTempEmptyScene());
        }
        else if (sceneName == _targetScene)
        {
            OnLevelLoadTargetScene();
        }
        else
        {
            UnityEngine.Assertions.Assert.IsTrue(false, sceneName + "   " + _targetScene);
        }
    }

    private void OnDestroy()
    {
        // Unsubscribing keeps the static sceneLoaded event from calling into a destroyed
        // component.
        SceneManager.sceneLoaded -= OnSceneWasLoaded;
    }
}
