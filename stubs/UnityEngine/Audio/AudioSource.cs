// Stand-in for the Unity engine: AudioSource. Plays nothing aloud: a playing source counts its clip's
// time at its pitch in game time and stops at the end unless it loops.
namespace UnityEngine
{
    public partial class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] bool m_PlayOnAwake = true;
        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public float time { get; set; }
        public bool isPlaying { get; private set; }

        public void Play() { time = 0f; isPlaying = clip != null; }
        public void Stop() { isPlaying = false; time = 0f; }
        public void Pause() { isPlaying = false; }

        void Awake() { if (m_PlayOnAwake) Play(); }

        void Update()
        {
            if (!isPlaying) return;
            time += Time.deltaTime * Mathf.Abs(pitch);
            if (time < clip.length) return;
            if (loop && clip.length > 0f) time %= clip.length; else { isPlaying = false; time = 0f; }
        }
    }
}
