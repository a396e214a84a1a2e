/*
 * Cloud-style loading view. Awake finds Nego_Cloud, takes its Animator and rewrites the enter and
 * quit clips so each ends with an animation event. A helper component on the same object receives
 * those events and invokes the callbacks that Begin and Finish install, with Begin also switching
 * to the idle clip after the enter clip.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoadingCloudAnimatorHelper : MonoBehaviour
{
    public Action onEnterFinish;
    public Action onQuitFinish;
    public const string kEnterFinish = "OnEnterFinish";
    public const string kQuitFinish = "OnQuitFinish";

    /// <summary>
    /// Invoked by name through the animation events added in InitializeForLoadingCloudAnimator,
    /// which is why the names match kEnterFinish and kQuitFinish.
    /// </summary>
    private void OnEnterFinish()
    {
        if (null != onEnterFinish)
        {
            onEnterFinish();
        }
    }

    private void OnQuitFinish()
    {
        if (null != onQuitFinish)
        {
            onQuitFinish();
        }
    }
}

public class SceneCloudProcess : LoadProcessBase
{
    Transform _nego_Cloud;
    private Animator _loadingCloud;
    private LoadingCloudAnimatorHelper _helper;

    void Awake()
    {
        _nego_Cloud = transform.Find("Nego_Cloud");

        InitializeForLoadingCloudAnimator(_nego_Cloud.gameObject);
    }

    private void PlayCloudAnimation(bool isExit)
    {
        StartCoroutine(ToggleLoadingCloud(isExit));
    }

    private IEnumerator ToggleLoadingCloud(bool isExit)
    {
        // Play waits until the Animator reports it is initialized, which may lag behind the
        // SetActive(true) in Begin.
        yield return new WaitUntil(() =>
        {
            return _loadingCloud.isInitialized;
        });

        if (isExit)
        {
            _loadingCloud.Play("Nego_Cloud_quit");
        }
        else
        {
            _loadingCloud.Play("Nego_Cloud_enter");
        }
    }

    void Update()
    {
    }

    public override void Begin(Action onEnterFinish)
    {
        _nego_Cloud.gameObject.SetActive(true);
        // Resetting first drops callbacks left from an earlier Begin so they don't fire twice.
        _helper.onEnterFinish = null;
        _helper.onEnterFinish += () =>
        {
            _loadingCloud.Play("Nego_Cloud_idle");
        };
        _helper.onEnterFinish += onEnterFinish;

        PlayCloudAnimation(false);
    }

    public override void Finish(Action onQuitFinish)
    {
        _helper.onQuitFinish = null;
        _helper.onQuitFinish += onQuitFinish;
        PlayCloudAnimation(true);
    }

    private void InitializeForLoadingCloudAnimator(GameObject gameObject)
    {
        _loadingCloud = gameObject.GetComponent<Animator>();

        // The helper must sit on the Animator's object for the animation events to reach it.
        _helper = gameObject.AddComponent<LoadingCloudAnimatorHelper>();
        var clips = _loadingCloud.runtimeAnimatorController.animationClips;
        var cnt = clips.Length;
        while (--cnt >= 0)
        {
            var clip = clips[cnt];
            if (clip.name == "Nego_Cloud_quit")
            {
                // Existing events on the clip are removed, and a single event at the clip's length
                // calls the helper when the clip ends.
                clip.events = null;
                AnimationEvent evt = new AnimationEvent();
                evt.time = clip.length;
                evt.functionName = LoadingCloudAnimatorHelper.kQuitFinish;
                clip.AddEvent(evt);
            }
            else if (clip.name == "Nego_Cloud_enter")
            {
                clip.events = null;
                AnimationEvent evt = new AnimationEvent();
                evt.time = clip.length;
                evt.functionName = LoadingCloudAnimatorHelper.kEnterFinish;
                clip.AddEvent(evt);
            }
        }
    }
}
