using System.Collections;
using UnityEngine;

/// <summary>
/// The assets part of the start: remote config, the hot update on its screen, the resource
/// manager, then the first scene.
/// </summary>
public partial class GameManager
{
    const string kUpdateScreenPrefab = "Prefabs/UI/AssetUpdateMessage";
    const string kFirstScene = "login";

    GameObject _updateScreen;

    /// <summary>
    /// Loads the remote config, shows the update screen until the update is done, then reads the
    /// manifest and the asset list from the update folder.
    /// </summary>
    IEnumerator UpdateAndLoadResources()
    {
        RemoteConfig.LoadRemoteConfig();

        _updateScreen = Instantiate(Resources.Load<GameObject>(kUpdateScreenPrefab));
        AssetUpdateMessage message = _updateScreen.GetComponent<AssetUpdateMessage>();
        message.BeginUpdate();
        yield return new WaitUntil(() => message.isDone);
        Destroy(_updateScreen);
        HideDelayTip();

        ioo.resourceManager.AddSearchPath(Util.CombinePath(Const.persistentDataPath, Const.kLocalRootName));
        yield return StartCoroutine(ioo.resourceManager.Initialize());
        Debugger.Log("ResourceManager initialized");
    }

    /// <summary>
    /// The first scene, behind the cloud loading screen; the scripts take the load on from
    /// OnLoadSceneBegin.
    /// </summary>
    void StartFirstScene()
    {
        ioo.loadSceneMgr.StartLoadScene(kFirstScene, null, true, null, null, null, null);
    }

    /// <summary>
    /// For a reload: takes down what the earlier start put up, the update screen with its updater, or
    /// the first scene's load with its loading screen, so that the new start brings up its own.
    /// </summary>
    void TakeDownStart()
    {
        if (_updateScreen != null)
        {
            Destroy(_updateScreen);
            AssetUpdater.Release();
        }
        LoadSceneMgr sceneMgr = ioo.loadSceneMgr;
        if (sceneMgr.isLoading)
        {
            if (sceneMgr.LoadProcess != null) ioo.resourceManager.DeSpawnGameObject(sceneMgr.LoadProcess.gameObject);
            DestroyImmediate(sceneMgr);
            gameObject.AddComponent<LoadSceneMgr>();
        }
    }
}
