/*
 * Reveals child transforms one after another. StartAnimate collects the matching descendants and
 * sets their UIFade alpha to zero. Update then moves an index forward every onceDution seconds,
 * and StartGo fades in that child and plays its Animator. Before each step, the previous child
 * gets the end animation and the onceFinished callback. When the index runs past the list or
 * reaches a null entry, EndStart stops the sequence and invokes finished. Setting isReStart makes
 * the next Update rerun StartAnimate.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIScaleFadeManager : MonoBehaviour {
    public bool isAwakeStart = false;
    public bool isStartImmediate = true;
    public bool isForcedActive = true;

    public float onceDution = 0.2f;
    [Tooltip("废弃参数")]
    public float nextDution = 0.1f;
    public float to = 1f;
    public float from = 0.5f;

    public string animateName = "scale";
    /// <summary>
    /// With -1 the Animator plays animateName as a state; any other value is written as an integer
    /// parameter called animateName.
    /// </summary>
    public int animateTag = -1;
    public string endAnimateName = string.Empty;
    public int endAnimateTag = -1;
    public bool isCloneAnimate = false;
    /// <summary>
    /// An empty childName accepts every child and ignores the filter; otherwise a name must contain
    /// childName and, when filterChildName is set, must not contain it.
    /// </summary>
    [Tooltip("不填就是所有child")]
    public string childName = string.Empty;
    [Tooltip("不填就是所有child")]
    public string filterChildName = string.Empty;
    /// <summary>
    /// InsertAllChild raises values below 1 to 1. A value of 1 takes direct children only, and 2
    /// adds grandchildren.
    /// </summary>
    [Tooltip("Child查找深度")]
    public int childDeepCount = 1;

    public Util.VoidDelegateXArgs finished;
    public Util.VoidDelegateXArgs onceFinished;

    /// <summary>
    /// Each parent's children are listed before any of its subtrees. For a root with A and B, where
    /// A has a1 and B has b1, at depth 2 the order is A, B, a1, b1.
    /// </summary>
    private List<Transform> _allChild = new List<Transform>();

    public bool isReStart;
    private bool isStart;
    private int nowIndex;
    private float nowTime;

    public void StartAnimate() {
        InsertAllChild();
        isStart = true;
        // Starting at -1 means the first increment targets index 0.
        nowIndex = -1;
        nowTime = 0;
        isReStart = false;

        InitAllStart();

        // When this is false, the first child starts in Update once onceDution has elapsed.
        if (isStartImmediate) {
            nowIndex++;
            StartGo(nowIndex);
        }
    }

    void InitAllStart() {
        for (int i = 0; i < _allChild.Count; i++) {
            UIFade uif = _allChild[i].GetComponent<UIFade>();
            if (uif != null) {
                uif.FinishFade();  
                uif.SetAlpha(0);
            }
        }
    }

    public void StopAnimate() {
        isStart = false;
        int count = _allChild.Count;
        for (int i = 0; i < count; i++) {
            UIFade uif = _allChild[i].GetComponent<UIFade>();
            if (uif == null)
                continue;

            uif.FinishFade();
        }
    }

    void Awake() {
        if (this.isAwakeStart)
            StartAnimate();
    }

    void Update() {
        if (isReStart) {
            StartAnimate();
            return;
        }

        if (isStart) {
            nowTime += Time.deltaTime;

            if (nowTime >= onceDution) {
                // The leftover time is kept rather than zeroed. With onceDution 0.2 and a frame of
                // 0.25, one step runs and nowTime becomes 0.05; at most one child advances per
                // frame.
                nowTime = nowTime - onceDution;
                nowIndex++;
                StartGo(nowIndex);
            }
        }
    }

    bool IsAddChild(Transform tran) {
        if (childName == string.Empty)
            return true;

        if (tran.name.Contains(childName)) {
            if (filterChildName == string.Empty)
                return true;
            else
                return (!tran.name.Contains(filterChildName));
        } else {
            return false;
        }
    }

    void InsertAllChild() {
        _allChild.Clear();
        childDeepCount = childDeepCount > 1 ? childDeepCount : 1;
        InitFindChilds(transform, 1);
    }

    private void InitFindChilds(Transform tran, int deep) {
        // Depth counts from 1 at this object's direct children, so recursion stops below
        // childDeepCount levels.
        if (deep > childDeepCount) {
            return;
        }
        int childAmount = tran.childCount;
        for (int i = 0; i < childAmount; ++i) {
            Transform child = tran.GetChild(i);
            if (IsAddChild(child)) {
                _allChild.Add(child);
            }
        }
        for (int i = 0; i < childAmount; ++i) {
            Transform child = tran.GetChild(i);
            InitFindChilds(child, deep + 1);
        }
    }

    void PlayAnimate(Transform tran, string name, int tag, bool isClone) {
        Animator a = tran.gameObject.GetComponent<Animator>();
        if (a) {
            if (isClone) {
                // The Animator gets its own copy of the controller, and the resource manager is
                // given the original to despawn.
                RuntimeAnimatorController RC = Instantiate(a.runtimeAnimatorController) as RuntimeAnimatorController;
                ioo.resourceManager.DespawnRawResources(a.runtimeAnimatorController);
                a.runtimeAnimatorController = RC;
            }

            if (isForcedActive) {
                if (!a.enabled) {
                    a.enabled = true;
                }
            }

            if (tag == -1) {
                a.Play(name);
            }
            else {
                a.SetInteger(name, tag);
            }
        }
    }

    void StartGo(int index) {
        // Finishes the previous child: it plays the end animation (never cloned) and onceFinished
        // receives its index. This still runs on the final call, where index equals Count.
        if (index - 1 >= 0) {
            if (endAnimateName != string.Empty) {
                this.PlayAnimate(_allChild[index - 1], endAnimateName, endAnimateTag, false);
            }
            if (onceFinished != null) {
                onceFinished(index - 1);
            }
        }

        if (index >= _allChild.Count) {
            EndStart();
        } else {
            Transform tran = _allChild[index];
            if (tran == null) {
                EndStart();
            } else {
                UIFade uif = tran.GetComponent<UIFade>();
                if (uif != null) {
                    // The fade runs from→to over one step's duration, and its alpha is set to from
                    // right after starting.
                    uif.to = to;
                    uif.from = from;
                    uif.duration = onceDution;
                    uif.StartFade(false);
                    uif.SetAlpha(from);
                }

                var alphaTween = tran.GetComponent<UIAlpha>();
                if (alphaTween != null) {
                    alphaTween.LockAlpha(false);
                }

                PlayAnimate(tran, animateName, animateTag, isCloneAnimate);
            }
        }
    }

    void EndStart() {
        isStart = false;
        if (finished != null) {
            finished();
        }
    }

    void OnDestroy() {
        // The callbacks are dropped so their targets are no longer referenced once this component
        // is destroyed.
        finished = null;
        onceFinished = null;
    }
}
