/*
 * Drives a Spine SkeletonGraphic in UI. It runs named animations with an optional completion
 * callback and swaps materials loaded through the resource manager. Spine events trigger
 * Animators: each SkeletonAnim ties an event name to Animators that are hidden on Awake, then
 * shown and played when that event fires. OnDestroy unhooks both handlers, clears the graphic and
 * releases the loaded material.
 */
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class SkeletonAnim {
    /// <summary>
    /// This is matched against the name of a fired Spine event.
    /// </summary>
    public string skeAnimName;
    public List<AnimatorEntity> animatorList;
}

[System.Serializable]
public class AnimatorEntity {
    public Animator animator;
    public string layer;
    public string state;
}

[RequireComponent(typeof(SkeletonGraphic))]
public class UISpineControler : MonoBehaviour {

    [SerializeField]
    private SkeletonGraphic skeletonGraphic;

    /// <summary>
    /// Only one Complete handler is kept, so each RunAnimation call replaces the previous callback.
    /// </summary>
    private Spine.AnimationState.CompleteDelegate action;
    private Material _lastMaterial;
    public GameObject root;

    /// <summary>
    /// Inspector toggle: the next Update replays the starting animation once and resets this flag.
    /// </summary>
    public bool testAnim = false;
    public bool testAnimLoop = false;
    public List<SkeletonAnim> skeletonAnims = new List<SkeletonAnim>();

    void Awake() {
        skeletonGraphic = gameObject.GetComponent<SkeletonGraphic>();
        skeletonGraphic.AnimationState.Event += OnEventReceive;

        HideGobj();
    }

	void Update () {
        if (testAnim) {
            RunAnimForDebug();
            testAnim = false;
        }
	}

	void HideGobj () {
		foreach (var item in skeletonAnims)
		{
			foreach (var it in item.animatorList)
			{
				it.animator.gameObject.SetActive(false);
			}
		}
	}

    public void RunAnimation(string animationName, bool loop, Util.VoidDelegateXArgs callback) {
        // The old handler is removed first, so passing a null callback leaves no completion
        // handler at all. The callback receives trackIndex and loopCount.
        if (action != null)
            skeletonGraphic.AnimationState.Complete -= action;
        if (callback != null) {
            action = (Spine.AnimationState state, int trackIndex, int loopCount) => {
                callback(trackIndex, loopCount);
            };
            skeletonGraphic.AnimationState.Complete += action;
        }
        skeletonGraphic.RunAnimation(animationName, loop);
    }

    public void SetTimeScale(float value) {
        skeletonGraphic.timeScale = value;
    }

    public void ChangeMaterial(string matPath) {
        // The previously loaded material is released before a new one is loaded. An empty path
        // sets the material to null.
        DeleteSaveMat();
        if (matPath.Equals(string.Empty)) {
            skeletonGraphic.material = null;
            return;
        }
        Material m = ioo.resourceManager.SpawnRawResources(matPath, typeof(Material)) as Material;
        skeletonGraphic.material = m;
        _lastMaterial = m;
    }

    private void DeleteSaveMat() {
        if (_lastMaterial != null) {
            ioo.resourceManager.DespawnRawResources(_lastMaterial);
            _lastMaterial = null;
        }
    }

    public void OnEventReceive(Spine.AnimationState state, int trackIndex, Spine.Event e) {
        foreach (var item in skeletonAnims)
		{
			if (item.skeAnimName.Equals(e.Data.Name))
			{
				foreach (var it in item.animatorList)
				{
					it.animator.gameObject.SetActive(true);
					// A GameObject stays inactive in the hierarchy if a parent is inactive, and
					// its Animator is not told to play then.
					if (it.animator.gameObject.activeInHierarchy) {
                        it.animator.Play(it.state);
                    }
				}
			}
		}
    }

    /// <summary>
    /// Changes the state that will play the next time the matching event fires. Indices outside the
    /// lists throw from the List indexer.
    /// </summary>
    public void SetSpineAnimatorState(string state, int skeIndex = 0, int animatorIndex = 0)
    {
        if (skeletonAnims[skeIndex] != null)
        {
            List<AnimatorEntity> aniList = skeletonAnims[skeIndex].animatorList;
            if (aniList[animatorIndex] != null)
            {
                aniList[animatorIndex].state = state;
            }
        }
    }

    void OnDestroy() {
        if (skeletonGraphic != null) {
            skeletonGraphic.AnimationState.Event -= OnEventReceive;
            if (action != null) {
                skeletonGraphic.AnimationState.Complete -= action;
                action = null;
            }
            skeletonGraphic.Clear();
            skeletonGraphic = null;
        }
        DeleteSaveMat();
    }


    private void RunAnimForDebug()
    {
        string animName = skeletonGraphic.startingAnimation;
        if (string.IsNullOrEmpty(animName))
        {
            return;
        }
		// Hides the event-driven objects again so the replay shows them the same way a first run
		// does.
		HideGobj();
        RunAnimation(animName, testAnimLoop, null);
    }

}
