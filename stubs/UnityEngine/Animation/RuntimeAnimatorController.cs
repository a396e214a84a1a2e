// Stand-in for the Unity engine: RuntimeAnimatorController. Its states are its clips, each named after
// its clip, with the StateMachineBehaviours of that state; the first state is the default one.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public partial class RuntimeAnimatorController : Object
    {
        internal readonly List<KeyValuePair<AnimationClip, StateMachineBehaviour[]>> states = new List<KeyValuePair<AnimationClip, StateMachineBehaviour[]>>();

        public AnimationClip[] animationClips { get { return states.Select(s => s.Key).ToArray(); } }

        /// <summary>Adds a state (the controller's art does this; a test does it here).</summary>
        public void AddState(AnimationClip clip, params StateMachineBehaviour[] behaviours)
        {
            states.Add(new KeyValuePair<AnimationClip, StateMachineBehaviour[]>(clip, behaviours));
        }

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void RegisterPlaceholder() { Placeholders.Makers[typeof(RuntimeAnimatorController)] = n => new RuntimeAnimatorController(); }
    }
}
