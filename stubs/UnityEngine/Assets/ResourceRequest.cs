// Stand-in for the Unity engine: ResourceRequest, the handle of Resources.LoadAsync.
using System;

namespace UnityEngine
{
    public partial class ResourceRequest : AsyncOperation
    {
        Object _asset;
        internal ResourceRequest(string path, Type type) : base(null) { _complete = () => _asset = Resources.Load(path, type); }
        public Object asset { get { return isDone ? _asset : null; } }
    }
}
