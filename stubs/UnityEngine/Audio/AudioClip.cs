// Stand-in for the Unity engine: AudioClip, a sound known by name and length.
namespace UnityEngine
{
    public sealed partial class AudioClip : Object
    {
        public delegate void PCMReaderCallback(float[] data);
        public delegate void PCMSetPositionCallback(int position);
        /// <summary>Seconds; the sound's data sets it (a test sets it here).</summary>
        public float length { get; set; }

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void RegisterPlaceholder() { Placeholders.Makers[typeof(AudioClip)] = n => new AudioClip(); }
    }
}
