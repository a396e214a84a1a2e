/// <summary>
/// The state of the hot update, written by AssetUpdater and read by the update screen
/// (AssetUpdateMessage): the step it is at, the last error and the bundle and byte counts.
/// </summary>
public class UpdateInfo
{
    public enum UpdateState
    {
        Runnable,
        CheckAssetVersion,
        UpdateAssetList,
        LoadRemoteVersion,
        LoadLocalVersion,
        LoadTempVersion,
        UpdateManifest,
        GenNeedUpdateList,
        CalculateInfo,
        Updating,
        WriteAssetVersion,
        Ended,
        NeedAppUpdate,
    }

    private static UpdateInfo _instance;

    public static UpdateInfo Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UpdateInfo();
            }
            return _instance;
        }
    }

    public UpdateState state = UpdateState.Runnable;
    public UpdateError error = UpdateError.None;
    public string errorName = string.Empty;
    public bool isPause;

    public int numBundle;
    public int numBundleUpdated;
    public long totalSize;
    public long totalSizeUpdated;
    public long bundleSize;
    public long bundleSizeUpdated;
}
