// Stand-in for the Unity engine: VideoPlayer. Plays its clip in game time (shows nothing): at the end of
// the clip it raises loopPointReached, then starts over when looping, or stops and goes back to the start.
namespace UnityEngine.Video
{
    public sealed partial class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public delegate void ErrorEventHandler(VideoPlayer source, string message);
        public delegate void FrameReadyEventHandler(VideoPlayer source, long frameIdx);
        public event EventHandler loopPointReached;

        public VideoClip clip { get; set; }
        public bool isLooping { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get; private set; }
        public double time { get; set; }

        void OnEnable() { if (playOnAwake) Play(); }
        void OnDisable() { Stop(); }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; time = 0; }

        void Update()
        {
            if (!isPlaying || clip == null) return;
            time += Time.deltaTime;
            if (time < clip.length) return;
            if (isLooping) time -= clip.length; else Stop();
            loopPointReached?.Invoke(this);
        }
    }
}
