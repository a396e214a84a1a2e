// Stand-in for the Unity engine: AsyncOperation, work that completes at the start of a later frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class AsyncOperation : YieldInstruction, IWaitCondition
    {
        static readonly List<AsyncOperation> s_pending = new List<AsyncOperation>();
        static bool s_hooked;
        static AsyncOperation() { Player.ResetHooks += () => { s_pending.Clear(); s_hooked = false; }; }

        internal Action _complete;
        readonly int _readyFrame;
        bool _done;
        bool _allow = true;

        protected AsyncOperation() { _done = true; }

        /// <summary>Work done at the start of the frame after the given number of frames (the scene switch, a load).</summary>
        internal AsyncOperation(Action complete, int frames = 1)
        {
            _complete = complete;
            _readyFrame = Time.frameCount + frames;
            s_pending.Add(this);
            if (!s_hooked) { s_hooked = true; Player.OnFrameStart += CompleteDue; }
        }

        static void CompleteDue()
        {
            foreach (var op in s_pending.ToArray()) op.Poll();
        }

        void Poll()
        {
            if (_done || Time.frameCount < _readyFrame || !_allow) return;
            _done = true;
            s_pending.Remove(this);
            _complete?.Invoke();
        }

        public virtual bool isDone { get { Poll(); return _done; } }
        /// <summary>0.9 while it waits for allowSceneActivation, as Unity reports.</summary>
        public virtual float progress { get { return isDone ? 1f : Time.frameCount >= _readyFrame ? 0.9f : 0f; } }
        public bool allowSceneActivation { get { return _allow; } set { _allow = value; } }
        bool IWaitCondition.Waiting { get { return !isDone; } }
    }
}
