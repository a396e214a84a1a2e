// Stand-in for the Unity engine: AnimationClip, a named length with its events.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public partial class AnimationClip : Object
    {
        readonly List<AnimationEvent> _events = new List<AnimationEvent>();
        public float length { get; set; } = 1f;
        public float frameRate { get; set; } = 30f;
        public bool isLooping { get; set; }
        public AnimationEvent[] events
        {
            get { return _events.ToArray(); }
            set { _events.Clear(); if (value != null) _events.AddRange(value); }
        }
        public void AddEvent(AnimationEvent evt) { _events.Add(evt); _events.Sort((a, b) => a.time.CompareTo(b.time)); }
    }
}
