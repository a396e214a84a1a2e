// Stand-in for the Unity engine: RuntimeAnimatorController, the clips an Animator plays by state name.
// A bundle prefab node may list them: "clips": [{"name": ..., "length": ..., "loop": ...}] (the asset the
// prefab's Animator refers to).
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public partial class RuntimeAnimatorController : Object
    {
        internal readonly List<AnimationClip> clips = new List<AnimationClip>();
        public AnimationClip[] animationClips { get { return clips.ToArray(); } }

        /// <summary>Gives the Animator of each prefab node that lists clips its controller.</summary>
        internal static void ApplyClips(JsonElement e, GameObject go)
        {
            if (e.TryGetProperty("clips", out var list) && go.GetComponent<Animator>() is Animator animator)
            {
                var controller = new RuntimeAnimatorController { name = go.name };
                foreach (var c in list.EnumerateArray())
                    controller.clips.Add(new AnimationClip
                    {
                        name = c.GetProperty("name").GetString(),
                        length = c.TryGetProperty("length", out var l) ? l.GetSingle() : 1f,
                        isLooping = c.TryGetProperty("loop", out var lp) && lp.GetBoolean(),
                    });
                animator.runtimeAnimatorController = controller;
            }
            if (e.TryGetProperty("children", out var children))
            {
                int i = 0;
                foreach (var c in children.EnumerateArray()) ApplyClips(c, go.transform.GetChild(i++).gameObject);
            }
        }
    }
}
