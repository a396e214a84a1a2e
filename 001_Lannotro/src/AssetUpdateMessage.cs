/*
 * Drives the asset-update screen. BeginUpdate starts the AssetUpdater coroutine and raises
 * isUpdating. Update then polls the shared UpdateInfo singleton each frame: its state sets the
 * tips and progress bar, and its error brings up retry dialogs. Each dialog lowers isUpdating
 * first so it is shown only once; its button callback clears UpdateInfo.isPause, restarts or
 * re-invokes the updater, and raises isUpdating again. The Updating state may pause everything for
 * a mobile-data confirmation. Reaching Ended sets isDone, which other code can poll, and restores
 * the screen sleep setting.
 */
#region using
using System;
using UnityEngine;
using UnityEngine.UI;
using I18nTool = I18n.I18nTool;
#endregion
public class AssetUpdateMessage : MonoBehaviour {

    //判断更新是否完成
    public bool isDone = false;
    //更新提示
    private Text                tips;
    //更新信息显示区域，开始显示更新进度时激活
    private Transform           showSwitch;
    //网络环境提示
    private Text                loadingTips;
    //进度条
    private Image               process;
    //已更新的大小
    private Text                needTo;
    //资源的总体大小
    private Text                total;
    //更新进度百分比
    private Text                processRatio;
    //是否正在更新
    private bool isUpdating = false;
    /// <summary>
    /// Real time of the last UI refresh; 0 means none yet, so the first polled frame refreshes at
    /// once.
    /// </summary>
    private float lastTime;
    private string lastDownloading = string.Empty;
    /// <summary>
    /// Set once the player accepts updating over mobile data, so Check4G asks at most once per
    /// component lifetime.
    /// </summary>
    private bool use4G;
    /// <summary>
    /// Lets ShowUpdateMessage activate the progress panel on its first call only.
    /// </summary>
    private bool isMessageShow;
    private int retryTime = 0;
    private const float kRetryWaitTime = 5f;
    /// <summary>
    /// Divisor for byte-size formatting; sizes are divided at most twice, so the units array needs
    /// exactly three labels.
    /// </summary>
    private const float Unit            = 1024;
    private static string[] units = new string[] { "B", "KB", "MB" };

    //Action事件
    private static Action sureEvent;
    private static Action cancelEvent;


	// Use this for initialization
	void Start () {
        // Child paths must match the prefab hierarchy; a missing child makes Find return null and
        // the chained GetComponent throw.
        tips            = transform.Find("Tips").GetComponent<Text>();
        //更新页面
        showSwitch      = transform.Find("ShowSwitch");
        loadingTips     = showSwitch.Find("TxtC_Tips").gameObject.GetComponent<Text>();
        process         = showSwitch.transform.Find("ProgC_Loading").gameObject.GetComponent<Image>();
        needTo          = showSwitch.transform.Find("Nego_TipsRatio/TxtC_NeedTo").gameObject.GetComponent<Text>();
        total           = showSwitch.transform.Find("Nego_TipsRatio/TxtC_Total").gameObject.GetComponent<Text>();
        processRatio    = showSwitch.transform.Find("Nego_TipsRatio/TxtC_Ratio").gameObject.GetComponent<Text>();
        process.fillAmount = 0;
	}

    private void ShowDelayTip(string content)
    {
        ioo.gameManager.ShowDelayTip(content);
    }

    private void HideDelayTips()
    {
        ioo.gameManager.HideDelayTip();
    }

	// Update is called once per frame
	void Update () {
        // Nothing is polled until BeginUpdate runs, and each error dialog turns this off so the
        // dialog is not rebuilt every frame while it waits for a tap.
        if (!isUpdating)
            return;

        switch(UpdateInfo.Instance.error) {
            case UpdateError.None:
                // State-driven UI refreshes at most every 0.5 s of real time, while the error
                // cases below are checked on every polled frame.
                if ((lastTime == 0) || (Time.realtimeSinceStartup - lastTime >= 0.5f))
                {
                    lastTime = Time.realtimeSinceStartup;
                    loadingTips.text = Util.IsWifi ? I18nTool.TEXT("正在使用wifi更新，请保持良好的网络环境。") : I18nTool.TEXT("正在使用流量更新，请保持良好的网络环境。");
                    switch (UpdateInfo.Instance.state)
                    {
                        case UpdateInfo.UpdateState.Runnable:
                            process.fillAmount = 0;  
                            break;
                        case UpdateInfo.UpdateState.CheckAssetVersion:
                            ShowDelayTip(I18nTool.TEXT("正在加载游戏版本文件..."));
                            break;
                        case UpdateInfo.UpdateState.UpdateAssetList:
                            ShowDelayTip(I18nTool.TEXT("正在加载游戏资源列表..."));
                            break;
                        case UpdateInfo.UpdateState.LoadRemoteVersion:
                            ShowDelayTip(I18nTool.TEXT("正在加载游戏资源包列表..."));
                            break;
                        case UpdateInfo.UpdateState.UpdateManifest:
                                ShowDelayTip(I18nTool.TEXT("正在读取资源信息..."));
                            break;
                        case UpdateInfo.UpdateState.CalculateInfo:
                            HideDelayTips();
                            break;
                        case UpdateInfo.UpdateState.Updating:
                            HideDelayTips();
                            // Returning skips the progress display for this tick while the
                            // mobile-data dialog is up; Check4G has already paused the updater and
                            // stopped polling.
                            if (!Check4G())
                                return;
                            // The progress panel appears only when there are bundles to download.
                            if (UpdateInfo.Instance.numBundle > 0)
                                ShowUpdateMessage();
                            break;
                        case UpdateInfo.UpdateState.WriteAssetVersion:
                            processRatio.text = string.Format(I18nTool.TEXT("更新完成"));
                            process.fillAmount = 1;
                            break;
                        case UpdateInfo.UpdateState.Ended:
                            // isDone is the completion flag for outside polling; clearing
                            // isUpdating stops this component from polling further.
                            isDone = true;
                            isUpdating = false;
                            //让手机系统自动休眠
                            Screen.sleepTimeout = SleepTimeout.SystemSetting;
                            break;
                        case UpdateInfo.UpdateState.NeedAppUpdate:
                            HideDelayTips();
                            // Polling stops while the app-update dialog is open; on internal
                            // builds its first button re-arms polling with the state forced to
                            // Ended.
                            isUpdating = false;
                            NeedAppUpdate();
                            break;
                    }
               }
                break;

            // An MD5 failure restarts the whole asset update, whereas the timeout and connection
            // cases below call Reinvoke instead.
            case UpdateError.Md5Error:
                isUpdating = false;
                string error = string.Format(I18nTool.TEXT("校验文件md5失败，请检查网络重新下载。(文件: {0})"), UpdateInfo.Instance.errorName);
                PlatformDialog.SetButtonLabel(I18nTool.TEXT("重试"));
                PlatformDialog.Show(I18nTool.TEXT("错误"), error, PlatformDialog.Type.SubmitOnly, delegate
                {
                    if (Util.NetAvailable)
                    {
                        UpdateInfo.Instance.isPause = false;
                        StartCoroutine(AssetUpdater.Instance.RestartUpdateAssets());
                    }
                    // Re-armed even without network, so if UpdateInfo still reports the error, the
                    // dialog comes back on the next frame.
                    isUpdating = true;
                });
                break;
            
            case UpdateError.Timeout:
                isUpdating = false;
                error = string.Format(I18nTool.TEXT("连接超时，请检查您的网络。（信息：{0}）"), UpdateInfo.Instance.errorName);
                PlatformDialog.SetButtonLabel(I18nTool.TEXT("重试"));
                PlatformDialog.Show(I18nTool.TEXT("错误"), error, PlatformDialog.Type.SubmitOnly, delegate
                {
                    if (Util.NetAvailable)
                    {
                        UpdateInfo.Instance.isPause = false;
                        StartCoroutine(AssetUpdater.Instance.Reinvoke());
                    }
                    isUpdating = true;
                });
                break;
            
            case UpdateError.CustomTimeout:
                isUpdating = false;
                error = string.Format(I18nTool.TEXT("自定义连接超时，请检查您的网络。（信息：{0}）"), UpdateInfo.Instance.errorName);
                PlatformDialog.SetButtonLabel(I18nTool.TEXT("重试"));
                PlatformDialog.Show(I18nTool.TEXT("错误"), error, PlatformDialog.Type.SubmitOnly, delegate
                {
                    if (Util.NetAvailable)
                    {
                        UpdateInfo.Instance.isPause = false;
                        StartCoroutine(AssetUpdater.Instance.Reinvoke());
                    }
                    isUpdating = true;
                });
                break;

            case UpdateError.ConnectFailure:
            case UpdateError.KeepAliveFailure:
                isUpdating = false;
                error = string.Format(I18nTool.TEXT("获取文件失败，请检查您的网络。（信息：{0}）"), UpdateInfo.Instance.errorName);
                PlatformDialog.SetButtonLabel(I18nTool.TEXT("重试"));
                PlatformDialog.Show(I18nTool.TEXT("错误"), error, PlatformDialog.Type.SubmitOnly, delegate
                {
                    if (Util.NetAvailable)
                    {
                        UpdateInfo.Instance.isPause = false;
                        StartCoroutine(AssetUpdater.Instance.Reinvoke());
                    }
                    isUpdating = true;
                });
                break;

            // With the network up, the updater is paused and restarted from the start on Retry.
            // With no network, Retry only re-arms isUpdating, so the dialog appears again on the
            // next frame; so does a Retry on the first dialog once the network has dropped.
            case UpdateError.UnknownError:
                if(Util.NetAvailable)
                {
                    isUpdating = false;

                    // The pause flag is cleared again only by the Retry callback, and only when
                    // the network is available at that moment.
                    UpdateInfo.Instance.isPause = true;
                    NetDisabledDialog(delegate ()
                    {
                        if (Util.NetAvailable)
                        {
                            UpdateInfo.Instance.isPause = false;
                            StartCoroutine(AssetUpdater.Instance.RestartUpdateAssets());
                        }
                        this.isUpdating = true;
                    });
                }
                else
                {
                    isUpdating = false;
                    NetDisabledDialog(delegate()
                    {
                        this.isUpdating = true;
                    });
                }
                break;

        }


	    
	}

    /// <summary>
    /// 开始更新
    /// </summary>
    public void BeginUpdate()
    {
        // isUpdating is raised before the coroutine starts so polling covers its first state; the
        // screen stays awake until the Ended state restores the system setting.
        isUpdating = true;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        StartCoroutine(AssetUpdater.Instance.Invoke(GetRemoteRootUrl()));
    }

    private string GetRemoteRootUrl()
    {
        // A non-empty URL from remote config overrides the built-in layout.
        string remoteUrl = RemoteConfig.GetRemoteRootUrl();
        if (!string.IsNullOrEmpty(remoteUrl))
            return remoteUrl;

        // Otherwise the root is Const.WebUrl plus a release or debug folder and a platform folder;
        // for example, a release Android build gets CombinePath(WebUrl, "release/android").
        string subPath = "release";
        if (Const.DebugMode)
            subPath = "debug";
        switch(Application.platform)
        {
            case RuntimePlatform.Android:
                return Util.CombinePath(Const.WebUrl, subPath + "/android");
            case RuntimePlatform.IPhonePlayer:
                return Util.CombinePath(Const.WebUrl, subPath + "/ios");
            case RuntimePlatform.WindowsEditor:
            case RuntimePlatform.WindowsPlayer:
            // The macOS editor shares the win64 folder.
            case RuntimePlatform.OSXEditor:
                return Util.CombinePath(Const.WebUrl, subPath + "/win64");
            // Any other platform, standalone macOS included, throws here, so BeginUpdate never
            // starts the coroutine.
            default:
                string err = "不支持的平台:" + Application.platform.ToString();
                throw new Exception(err);
        }
    }

    private void ShowUpdateMessage()
    {
        if(!isMessageShow)
        {
            showSwitch.gameObject.SetActive(true);
            isMessageShow = true;
        }

        // Bytes done are totalSizeUpdated plus bundleSizeUpdated; the zero check keeps progress at
        // 0 instead of dividing by a zero total.
        float showUpdatedSize = UpdateInfo.Instance.totalSizeUpdated + UpdateInfo.Instance.bundleSizeUpdated;
        float showTotalSize = UpdateInfo.Instance.totalSize;
        float progress = showTotalSize == 0 ? 0 : showUpdatedSize / showTotalSize;

        // Scales with a strict > test: 1024 bytes stays "1024.0B", while 3145728 bytes becomes
        // 3072 and then 3, shown as "3.0MB". Anything past MB stays in MB, so 2 GB shows
        // "2048.0MB".
        int unitIndex = 0;
        if (showUpdatedSize > Unit)
        {
            showUpdatedSize /= Unit;
            unitIndex++;
            if (showUpdatedSize > Unit)
            {
                showUpdatedSize /= Unit;
                unitIndex++;
            }
        }

        // The total is scaled on its own, so the two labels can use different units, for example
        // "512.0KB" of "3.0MB".
        int unitIndex2 = 0;
        if (showTotalSize > Unit)
        {
            showTotalSize /= Unit;
            unitIndex2++;
            if (showTotalSize > Unit)
            {
                showTotalSize /= Unit;
                unitIndex2++;
            }
        }

        needTo.text = string.Format("{0:0.0}{1}", showUpdatedSize, units[unitIndex]);
        total.text = string.Format("{0:0.0}{1}", showTotalSize, units[unitIndex2]);
        // The percent label shows two decimals, while fillAmount takes the raw 0 to 1 ratio.
        processRatio.text = string.Format("{0:0.00}%", (progress == float.NaN) ? 0 : progress * 100f);
        process.fillAmount = progress;
    }

    /// <summary>
    /// Returns true when the update may go on: on Wi-Fi, with no network, or once mobile data has
    /// been accepted. Otherwise it stops polling, pauses the updater, shows the confirmation dialog
    /// and returns false.
    /// </summary>
    private bool Check4G()
    {
        if(Util.NetAvailable && !Util.IsWifi && !use4G)
        {
            isUpdating = false;
            UpdateInfo.Instance.isPause = true;
            // Only the bytes still to download are shown; for example, 4 MB total with 3.5 MB done
            // leaves 524288 bytes, shown as "512.00KB".
            float total = UpdateInfo.Instance.totalSize - UpdateInfo.Instance.totalSizeUpdated;
            int unitIndex = 0;
            if (total > Unit)
            {
                total /= Unit;
                unitIndex++;
                if (total > Unit)
                {
                    total /= Unit;
                    unitIndex++;
                }
            }
            PlatformDialog.SetButtonLabel(I18nTool.TEXT("下次再说"), I18nTool.TEXT("马上更新"));
            PlatformDialog.Show(I18nTool.TEXT("发现新内容"), string.Format(I18nTool.TEXT("领主大人，前方发现{0:0.00}{1}新内容，马上更新吗？\n您当前不在WiFi网络环境。"), total, units[unitIndex]), PlatformDialog.Type.OKCancel, delegate ()
            {
                // Declining quits the app except on internal builds, where polling and the updater
                // stay paused.
                if (!Util.IsInternal)
                    Application.Quit();
            }, delegate ()
            {
                // Accepting records the choice so later Updating ticks pass straight through, then
                // resumes both polling and the updater.
                use4G = true;
                isUpdating = true;
                UpdateInfo.Instance.isPause = false;
            });
            return false;
        }
        return true;
    }

    /// <summary>
    /// Outside internal builds both buttons quit the app. On internal builds the first button skips
    /// the app update by forcing UpdateInfo to Ended, which the next polled frame turns into
    /// isDone.
    /// </summary>
    private void NeedAppUpdate()
    {
        PlatformDialog.SetButtonLabel(I18nTool.TEXT("暂不更新"), I18nTool.TEXT("马上更新"));
        PlatformDialog.Show(I18nTool.TEXT("发现新版本"), I18nTool.TEXT("好消息，领主总动员又有新版本上架啦，马上去更新吧。"), PlatformDialog.Type.OKCancel, delegate ()
        {
            if (!Util.IsInternal)
                Application.Quit();
            isUpdating = true;
            UpdateInfo.Instance.state = UpdateInfo.UpdateState.Ended;
            
        }, delegate ()
        {
            Application.Quit();
        });
    }

    /// <summary>
    /// Hides the delay tip before showing a Retry-only dialog; the callback runs on Retry and may
    /// be null.
    /// </summary>
    private void NetDisabledDialog(Action callback)
    {
        HideDelayTips();
        PlatformDialog.SetButtonLabel(I18nTool.TEXT("重试"));
        PlatformDialog.Show(I18nTool.TEXT("连接错误"), I18nTool.TEXT("无法连接服务器，请检查您的网络连接后再次尝试。"), PlatformDialog.Type.SubmitOnly, delegate ()
        {
            if (callback != null)
                callback();
        });
    }
}
