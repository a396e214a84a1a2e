// Stand-in for the Spine runtime (Spine namespace): skeleton data as named animations with durations and
// timed events, and the AnimationState that plays them on tracks, raising Event and Complete.
using System.Collections.Generic;

namespace Spine
{
    public class EventData
    {
        public string Name { get; private set; }
        public EventData(string name) { Name = name; }
    }

    public class Event
    {
        public EventData Data { get; private set; }
        public float Time { get; private set; }
        public Event(float time, EventData data) { Time = time; Data = data; }
    }

    public class Animation
    {
        public string Name { get; private set; }
        public float Duration { get; private set; }
        public List<Event> Events { get; } = new List<Event>();
        public Animation(string name, float duration) { Name = name; Duration = duration; }
    }

    public class SkeletonData
    {
        public List<Animation> Animations { get; } = new List<Animation>();
        public Animation FindAnimation(string name) { return Animations.Find(a => a.Name == name); }
    }

    public class TrackEntry
    {
        public Animation Animation { get; internal set; }
        public bool Loop { get; internal set; }
        public float TrackTime { get; internal set; }
    }

    public class AnimationState
    {
        public delegate void TrackEntryEventDelegate(AnimationState state, int trackIndex, Event e);
        public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);
        public event TrackEntryEventDelegate Event;
        public event CompleteDelegate Complete;

        readonly SkeletonData _data;
        readonly Dictionary<int, TrackEntry> _tracks = new Dictionary<int, TrackEntry>();
        public float TimeScale { get; set; } = 1f;

        public AnimationState(SkeletonData data) { _data = data; }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            Animation a = _data.FindAnimation(animationName);
            if (a == null) throw new System.ArgumentException("Animation not found: " + animationName, "animationName");
            var entry = new TrackEntry { Animation = a, Loop = loop };
            _tracks[trackIndex] = entry;
            return entry;
        }

        public void ClearTracks() { _tracks.Clear(); }

        // Advances every track: events in [from, to) fire, and Complete fires each time the end is
        // reached (loopCount counts the passes); a track that does not loop then stays on its last frame.
        public void Update(float delta)
        {
            // This stub raises Event and Complete inside Update and has no Apply. In Spine, Update
            // only advances track time and Apply fires the events.
            delta *= TimeScale;
            foreach (var pair in new List<KeyValuePair<int, TrackEntry>>(_tracks))
            {
                TrackEntry t = pair.Value;
                float duration = t.Animation.Duration;
                bool loop = t.Loop && duration > 0f;
                float from = t.TrackTime, to = from + delta;
                if (!loop && from >= duration && from > 0f) continue;
                if (!loop && to > duration) to = duration;
                t.TrackTime = to;
                int first = loop ? (int)System.Math.Floor(from / duration) : 0;
                int last = loop ? (int)System.Math.Floor(to / duration) : 0;
                for (int n = first; n <= last; n++)
                {
                    float b = n * duration;
                    foreach (var e in t.Animation.Events)
                        if (b + e.Time >= from && b + e.Time < to) Event?.Invoke(this, pair.Key, e);
                    if (b + duration > from && b + duration <= to) Complete?.Invoke(this, pair.Key, n + 1);
                }
            }
        }
    }
}
