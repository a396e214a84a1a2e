// Stand-in for the Unity engine: AssetBundleRequest, the handle of AssetBundle.LoadAssetAsync.
namespace UnityEngine
{
    public partial class AssetBundleRequest : AsyncOperation
    {
        internal Object _asset;
        internal AssetBundleRequest() : base(null) { }
        public Object asset { get { return isDone ? _asset : null; } }
    }
}
