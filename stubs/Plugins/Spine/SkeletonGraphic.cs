// Stand-in for Spine's Unity runtime: SkeletonGraphic, a Spine skeleton shown as a UI graphic. It holds its
// skeleton data and animation state and advances the state each frame by deltaTime × timeScale (draws nothing).
using UnityEngine;
using UnityEngine.UI;

namespace Spine.Unity
{
    public class SkeletonGraphic : MaskableGraphic
    {
        SkeletonData _data = new SkeletonData();
        AnimationState _state;
        public string startingAnimation;
        public bool startingLoop;
        public float timeScale = 1f;

        public SkeletonData SkeletonData { get { return _data; } set { _data = value; _state = null; } }
        public AnimationState AnimationState { get { return _state ?? (_state = new AnimationState(_data)); } }

        void Start()
        {
            if (!string.IsNullOrEmpty(startingAnimation)) RunAnimation(startingAnimation, startingLoop);
        }

        void Update() { AnimationState.Update(Time.deltaTime * timeScale); }

        /// <summary>Plays the named animation on track 0 from its start.</summary>
        public void RunAnimation(string animationName, bool loop) { AnimationState.SetAnimation(0, animationName, loop); }

        /// <summary>Stops every animation.</summary>
        public void Clear() { AnimationState.ClearTracks(); }
    }
}
