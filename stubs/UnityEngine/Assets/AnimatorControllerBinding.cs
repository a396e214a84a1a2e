// Stand-in for the Unity engine: the serialized reference from an Animator of a bundle prefab to its controller.
// A bundle prefab node may list its controller's clips: "clips": [{"name": ..., "length": ..., "loop": ...}];
// the node gets this binding, which copies with the prefab and gives each instance's Animator the controller.
using System.Text.Json;

namespace UnityEngine
{
    internal sealed class AnimatorControllerBinding : Behaviour
    {
        public RuntimeAnimatorController controller;

        void Awake()
        {
            var animator = GetComponent<Animator>();
            if (animator != null && animator.runtimeAnimatorController == null) animator.runtimeAnimatorController = controller;
        }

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
                go.AddComponent<AnimatorControllerBinding>().controller = controller;
            }
            if (e.TryGetProperty("children", out var children))
            {
                int i = 0;
                foreach (var c in children.EnumerateArray()) Apply(c, go.transform.GetChild(i++).gameObject);
            }
        }
    }
}
