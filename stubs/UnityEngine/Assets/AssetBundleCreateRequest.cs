// Stand-in for the Unity engine: AssetBundleCreateRequest, the handle of AssetBundle.LoadFromFileAsync.
using System;

namespace UnityEngine
{
    public partial class AssetBundleCreateRequest : AsyncOperation
    {
        AssetBundle _bundle;
        internal AssetBundleCreateRequest(Func<AssetBundle> load) : base(null) { _complete = () => _bundle = load(); }
        public AssetBundle assetBundle { get { return isDone ? _bundle : null; } }
    }
}
