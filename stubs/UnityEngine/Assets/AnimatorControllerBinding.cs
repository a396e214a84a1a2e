// Stand-in for the Unity engine: the serialized reference from an Animator of a bundle prefab to its controller.
// A bundle prefab node may list its controller's clips: "clips": [{"name": ..., "length": ..., "loop": ...}];
// the node's Animator gets that controller, which Instantiate copies to each instance.
using System.Text.Json;

namespace UnityEngine
{
    internal static class AnimatorControllerBinding
    {
        /// <summary>Binds a controller to each prefab node that lists clips.</summary>
        internal static void Apply(JsonElement e, GameObject go)
        {
            if (e.TryGetProperty("clips", out var list))
            {
                var controller = new RuntimeAnimatorController { name = go.name };
                foreach (var c in list.EnumerateArray())
                    controller.AddState(new AnimationClip
                    {
                        name = c.GetProperty("name").GetString(),
                        length = c.TryGetProperty("length", out var l) ? l.GetSingle() : 1f,
                        wrapMode = c.TryGetProperty("loop", out var lp) && lp.GetBoolean() ? WrapMode.Loop : WrapMode.Once,
                    });
                var animator = go.GetComponent<Animator>();
                if (animator != null) animator.runtimeAnimatorController = controller;
            }
            if (e.TryGetProperty("children", out var children))
            {
                int i = 0;
                foreach (var c in children.EnumerateArray()) Apply(c, go.transform.GetChild(i++).gameObject);
            }
        }
    }
}
