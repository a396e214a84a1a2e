// Stand-in for the Unity engine: VideoClip, a video asset's length in seconds.
namespace UnityEngine.Video
{
    public sealed partial class VideoClip : Object
    {
        public double length { get; set; }
    }
}
