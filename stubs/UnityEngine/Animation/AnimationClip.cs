// Stand-in for the Unity engine: AnimationClip, a named length of time with its events.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed partial class AnimationClip : Object
    {
        readonly List<AnimationEvent> _events = new List<AnimationEvent>();
        /// <summary>Seconds; the clip's art sets it (a test sets it here).</summary>
        public float length { get; set; }
        public float frameRate { get; set; } = 30f;
        public WrapMode wrapMode { get; set; }
        public bool isLooping { get { return wrapMode == WrapMode.Loop; } }
        public AnimationEvent[] events
        {
            get { return _events.ToArray(); }
            set { _events.Clear(); if (value != null) _events.AddRange(value); }
        }
        public void AddEvent(AnimationEvent evt) { _events.Add(evt); }

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void RegisterPlaceholder() { Placeholders.Makers[typeof(AnimationClip)] = n => new AnimationClip(); }
    }
}
