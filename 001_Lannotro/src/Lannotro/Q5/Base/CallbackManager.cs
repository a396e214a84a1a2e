using System.Collections.Generic;

namespace Lannotro.Q5.Base
{
    /// <summary>
    /// The queue of events that C# objects report to the Lua battle logic (hits, ends, arrivals). Lua
    /// takes the queued items once a frame.
    /// </summary>
    public class CallbackManager
    {
        /// <summary>
        /// Callback ids that are not plain numbers at their call sites. A hit on a set of objects is the
        /// same report as an animation or effect hit (1), with the hit ids as parameters.
        /// </summary>
        public enum CallBackFuctionId
        {
            SkillEffectHit = 1,
        }

        public static readonly CallbackManager instance = new CallbackManager();

        private List<CallbackList> _items = new List<CallbackList>();

        public void AddCallBackItem(CallbackList item)
        {
            _items.Add(item);
        }

        /// <summary>
        /// Hands over the items queued so far, oldest first, and starts a new queue.
        /// </summary>
        public List<CallbackList> GetCallBackList()
        {
            List<CallbackList> items = _items;
            _items = new List<CallbackList>();
            return items;
        }
    }
}
