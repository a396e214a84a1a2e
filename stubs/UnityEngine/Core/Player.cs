// Stand-in for the Unity player: the object registry, the player loop, messages, coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Player
    {
        /// <summary>
        /// Player keeps every non-asset GameObject in a registry and runs one frame per RunFrame.
        /// Each frame runs Start for new behaviours, then FixedUpdate steps, Update, Invoke calls,
        /// coroutines, LateUpdate and OnGUI, then end-of-frame coroutines and finally the queued
        /// destroys. Messages are found by reflection and cached per type and name. Coroutines run
        /// as stacks of nested enumerators, resumed according to their current wait.
        /// </summary>
        static readonly List<GameObject> s_objects = new List<GameObject>();
        static readonly List<Object> s_destroyQueue = new List<Object>();
        static readonly List<KeyValuePair<float, Object>> s_delayed = new List<KeyValuePair<float, Object>>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
        static readonly Dictionary<(Type, string), MethodInfo> s_messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Fixed game-time step of one frame.</summary>
        public static float FrameStep = 1f / 60f;
        /// <summary>Runs once a frame after LateUpdate, for parts of the stand-in (physics triggers, networking).</summary>
        public static event Action OnFrameEnd;
        /// <summary>Runs once a frame before Update (input, events).</summary>
        public static event Action OnFrameStart;
        public static bool Booted { get; private set; }

        internal static void Register(GameObject go) { s_objects.Add(go); }
        internal static void Unregister(GameObject go) { s_objects.Remove(go); }
        public static IEnumerable<GameObject> SceneObjects() { return s_objects.Where(Object.IsAlive).ToArray(); }

        /// <summary>Boots the game: the game's RuntimeInitializeOnLoadMethod methods, BeforeSceneLoad first.</summary>
        public static void Boot(params Assembly[] assemblies)
        {
            Booted = true;
            Application.mainThreadId = Environment.CurrentManagedThreadId;
            foreach (var a in assemblies) NativePlugins.Register(a);
            var methods = assemblies.SelectMany(a => a.GetTypes())
                .SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                .Select(m => (m, a: m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>()))
                .Where(x => x.a != null).ToList();
            foreach (var x in methods.Where(x => x.a.loadType == RuntimeInitializeLoadType.BeforeSceneLoad)) x.m.Invoke(null, null);
            foreach (var x in methods.Where(x => x.a.loadType == RuntimeInitializeLoadType.AfterSceneLoad)) x.m.Invoke(null, null);
        }

        /// <summary>Destroys every object and clears all state, for a fresh start (tests).</summary>
        public static void Reset()
        {
            foreach (var go in s_objects.ToArray()) if (go.transform.parent == null) go.DestroyNow();
            s_objects.Clear(); s_destroyQueue.Clear(); s_delayed.Clear(); s_coroutines.Clear(); s_invokes.Clear();
            OnFrameEnd = null; OnFrameStart = null;
            Time.ResetClock();
            s_fixedTime = 0f;
            Booted = false;
            Application.QuitRequested = false;
            ResetHooks?.Invoke();
        }
        /// <summary>Other parts of the stand-in clear their own static state here.</summary>
        public static event Action ResetHooks;

        public static void RunFrames(int count) { for (int i = 0; i < count; i++) RunFrame(); }
        /// <summary>Runs frames until the condition holds or the frame budget runs out; returns whether it holds.</summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames = 10000)
        {
            for (int i = 0; i < maxFrames; i++) { if (condition()) return true; RunFrame(); }
            return condition();
        }

        static float s_fixedTime;

        public static void RunFrame()
        {
            Time.Advance(FrameStep);
            OnFrameStart?.Invoke();
            foreach (var b in Behaviours().ToArray())
                if (!b.started && Live(b)) { b.started = true; SendMessageTo(b, "Start"); }
            for (s_fixedTime += Time.deltaTime; s_fixedTime >= Time.fixedDeltaTime; s_fixedTime -= Time.fixedDeltaTime)
                foreach (var b in Behaviours().ToArray()) if (Live(b) && b.started) SendMessageTo(b, "FixedUpdate");
            foreach (var b in Behaviours().ToArray()) if (Live(b) && b.started) SendMessageTo(b, "Update");
            RunInvokes();
            StepCoroutines(c => c.wait == null || c.wait is WaitForSecondsMarker || c.wait is IWaitCondition);
            foreach (var b in Behaviours().ToArray()) if (Live(b) && b.started) SendMessageTo(b, "LateUpdate");
            TriggerMessages.Step();
            Camera.Render();
            // OnGUI is sent once per frame here, while Unity calls it several times per frame,
            // once per GUI event such as layout and repaint.
            foreach (var b in Behaviours().ToArray()) if (Live(b) && b.started) SendMessageTo(b, "OnGUI");
            OnFrameEnd?.Invoke();
            StepCoroutines(c => c.wait is WaitForEndOfFrame);
            foreach (var d in s_delayed.Where(d => d.Key <= Time.time).ToArray()) { s_delayed.Remove(d); DestroyAtEndOfFrame(d.Value); }
            var queue = s_destroyQueue.ToArray();
            s_destroyQueue.Clear();
            foreach (var o in queue) if (Object.IsAlive(o)) o.DestroyNow();
        }

        static bool Live(Behaviour b) { return Object.IsAlive(b) && b.enabled && b.gameObject.activeInHierarchy; }
        static IEnumerable<Behaviour> Behaviours()
        {
            foreach (var go in s_objects.ToArray())
                if (Object.IsAlive(go) && go.activeInHierarchy)
                    foreach (var c in go.components.ToArray()) if (c is Behaviour b && b.awoken) yield return b;
        }

        internal static void DestroyAtEndOfFrame(Object o) { if (!s_destroyQueue.Contains(o)) s_destroyQueue.Add(o); }
        internal static void DestroyLater(Object o, float at) { s_delayed.Add(new KeyValuePair<float, Object>(at, o)); }

        internal static void Wake(Component c)
        {
            if (!(c is Behaviour b) || !Object.IsAlive(b)) return;
            if (!b.awoken) { b.awoken = true; SendMessageTo(b, "Awake"); }
            if (b.enabled && Object.IsAlive(b) && b.gameObject.activeInHierarchy) SendMessageTo(b, "OnEnable");
        }

        /// <summary>Finds a message by name on the runtime type, private ones too; the most derived declaration wins.</summary>
        public static MethodInfo FindMessage(Type type, string name)
        {
            if (s_messages.TryGetValue((type, name), out var m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return s_messages[(type, name)] = m;
        }

        /// <summary>Sends a message to one component; an exception is logged as Unity does, and the loop goes on.</summary>
        public static bool SendMessageTo(Component target, string name, object arg = null)
        {
            var m = FindMessage(target.GetType(), name);
            if (m == null) return false;
            try
            {
                object r = m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (r is IEnumerator e && target is MonoBehaviour mb && mb.gameObject.activeInHierarchy) StartCoroutine(mb, e);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            c.stack.Push(routine);
            s_coroutines.Add(c);
            Step(c);
            return c;
        }
        internal static void StopCoroutine(MonoBehaviour owner, object key)
        {
            foreach (var c in s_coroutines.ToArray())
                if (c.owner == owner && (c == key as Coroutine || c.routine == key || (key is string s && c.routine.GetType().Name.Contains("<" + s + ">"))))
                    Finish(c);
        }
        internal static void StopCoroutines(MonoBehaviour owner) { foreach (var c in s_coroutines.ToArray()) if (c.owner == owner) Finish(c); }
        static void Finish(Coroutine c) { c.done = true; s_coroutines.Remove(c); }

        static void StepCoroutines(Func<Coroutine, bool> due)
        {
            foreach (var c in s_coroutines.ToArray())
            {
                if (c.done || c.startFrame == Time.frameCount && c.wait == null) continue;
                if (!Object.IsAlive(c.owner) || !c.owner.gameObject.activeInHierarchy) { Finish(c); continue; }
                if (!due(c)) continue;
                if (c.wait is WaitForSecondsMarker w && Time.time < w.until) continue;
                if (c.wait is IWaitCondition cond && cond.Waiting) continue;
                Step(c);
            }
        }

        static void Step(Coroutine c)
        {
            c.wait = null;
            c.startFrame = Time.frameCount;
            while (!c.done)
            {
                var top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(c); return; }
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { Finish(c); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IWaitCondition wc) c.wait = wc;
                else if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                else if (y is WaitForSeconds ws) c.wait = new WaitForSecondsMarker { until = Time.time + ws.seconds };
                else if (y is Coroutine other) c.wait = new CoroutineWait(other);
                else c.wait = y is WaitForEndOfFrame ? y : null;
                return;
            }
        }

        class WaitForSecondsMarker { public float until; }
        class CoroutineWait : IWaitCondition { readonly Coroutine _c; public CoroutineWait(Coroutine c) { _c = c; } public bool Waiting { get { return !_c.done; } } }

        class InvokeEntry { public MonoBehaviour owner; public string method; public float at, repeat; }
        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            s_invokes.Add(new InvokeEntry { owner = owner, method = method, at = Time.time + time, repeat = repeat });
        }
        internal static void CancelInvoke(MonoBehaviour owner, string method) { s_invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method)); }
        internal static bool IsInvoking(MonoBehaviour owner, string method) { return s_invokes.Any(i => i.owner == owner && (method == null || i.method == method)); }
        static void RunInvokes()
        {
            foreach (var i in s_invokes.ToArray())
            {
                if (!Object.IsAlive(i.owner)) { s_invokes.Remove(i); continue; }
                if (i.at > Time.time || !i.owner.isActiveAndEnabled) continue;
                if (i.repeat > 0f) i.at += i.repeat; else s_invokes.Remove(i);
                SendMessageTo(i.owner, i.method);
            }
        }
    }

    /// <summary>Yield instructions that wait while a condition holds (CustomYieldInstruction, AsyncOperation, WWW).</summary>
    public interface IWaitCondition { bool Waiting { get; } }

    public class YieldInstruction { }
    public sealed partial class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal bool done;
        internal int startFrame;
    }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator, IWaitCondition
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
        bool IWaitCondition.Waiting { get { return keepWaiting; } }
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> _p; public WaitUntil(Func<bool> predicate) { _p = predicate; }
        public override bool keepWaiting { get { return !_p(); } }
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> _p; public WaitWhile(Func<bool> predicate) { _p = predicate; }
        public override bool keepWaiting { get { return _p(); } }
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        public float waitTime { get; set; }
        readonly float _until;
        public WaitForSecondsRealtime(float time) { waitTime = time; _until = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting { get { return Time.realtimeSinceStartup < _until; } }
    }
}
