/*
 * Drives a unit's Animator by action ID and turns the progress of the playing clip into callbacks.
 * YaPlay records the target state name, the ID and the callbacks, then starts the state.
 * LateUpdate runs each frame while that state is current. It counts how many OnHit events of the
 * clip have passed and fires one hit for each new one. It fires the end callback once when a
 * non-looping clip reaches its end. The animator is looked up lazily on first use, and YaPlay
 * clears the stored state hash so that LateUpdate resets its counters for the new play.
 */
using System;
using UnityEngine;

/// <summary>
/// Plays a unit's actions (AnimationID names the animator state) and reports the moments the battle logic
/// waits for: a hit at each "OnHit" event of the playing clip, and the end when a clip that does not loop
/// has played through. The callbacks given to YaPlay win over HitEvent and EndEvent.
/// </summary>
public class AnimationPlayer : MonoBehaviour
{
    /// <summary>
    /// Hits are found by reading clip.events for this function name each frame, so the animation
    /// event needs no receiving method to count.
    /// </summary>
    public const string kHitEventName = "OnHit";

    public Action<object> HitEvent;
    public Action<object> EndEvent;

    private Animator _animator;
    private string _target;
    private object _playing;
    private Action<object> _hit;
    private Action<object> _end;
    /// <summary>
    /// The fullPathHash of the state the counters belong to; a different hash means a new play, and
    /// the counters start over.
    /// </summary>
    private int _stateHash;
    /// <summary>
    /// How many full loops of a looping clip have passed; hits are counted again from zero in each
    /// new lap.
    /// </summary>
    private int _lap;
    /// <summary>
    /// OnHit events already reported in the current lap, so that no event fires twice.
    /// </summary>
    private int _hitsDone;
    private bool _endDone;

    /// <summary>Finds the animator this player drives: on its own object, else below, else above it.</summary>
    public void Init()
    {
        _animator = GetComponent<Animator>();
        if (_animator == null)
        {
            // Passing true lets an animator on an inactive child be found as well.
            _animator = GetComponentInChildren<Animator>(true);
        }
        if (_animator == null)
        {
            _animator = GetComponentInParent<Animator>();
        }
    }

    /// <summary>
    /// Also re-runs Init when the cached animator was destroyed, because Unity's null check treats
    /// a destroyed object as null.
    /// </summary>
    private Animator GetAnimator()
    {
        if (_animator == null)
        {
            Init();
        }
        return _animator;
    }

    public void YaPlay(AnimationID id, Action<object> hitEvent, Action<object> endEvent, bool immediate)
    {
        Animator animator = GetAnimator();
        if (animator == null)
        {
            return;
        }
        // The animator must have a state named exactly like the enum value, because the name is
        // what Play, CrossFade and LateUpdate match on.
        _target = id.ToString();
        _playing = id;
        _hit = hitEvent;
        _end = endEvent;
        // Zero never equals a real state's hash in practice, so the next LateUpdate that sees the
        // target state resets laps, hits and the end flag, even when the same action is replayed.
        _stateHash = 0;
        if (immediate)
        {
            animator.Play(_target, 0, 0f);
        }
        else
        {
            // The cross-fade duration is normalized, a tenth of the state's length. Hits that pass
            // during the fade are not lost: once the target becomes current, LateUpdate reports
            // every passed event in one go.
            animator.CrossFade(_target, 0.1f, 0);
        }
    }

    /// <summary>Length in seconds of the clip of action ani; 0 when the unit has no such action.</summary>
    public float GetActionLength(int ani)
    {
        Animator animator = GetAnimator();
        if (animator == null || animator.runtimeAnimatorController == null)
        {
            return 0;
        }
        // Clips are matched by the clip name equal to the enum name, not by state name, and the
        // first match wins.
        string name = ((AnimationID)ani).ToString();
        foreach (AnimationClip clip in animator.runtimeAnimatorController.animationClips)
        {
            if (clip.name == name)
            {
                return clip.length;
            }
        }
        return 0;
    }

    public void SetAnimateEnabled(bool state)
    {
        Animator animator = GetAnimator();
        if (animator != null)
        {
            animator.enabled = state;
        }
    }

    public bool IsPlaying(AnimationID id, bool inTransition = true)
    {
        Animator animator = GetAnimator();
        if (animator == null)
        {
            return false;
        }
        string name = id.ToString();
        if (animator.GetCurrentAnimatorStateInfo(0).IsName(name))
        {
            return true;
        }
        // With inTransition set, a state being faded into also counts as playing.
        return inTransition && animator.IsInTransition(0) && animator.GetNextAnimatorStateInfo(0).IsName(name);
    }

    public void SetAnimationSpeed(float speed)
    {
        Animator animator = GetAnimator();
        if (animator != null)
        {
            animator.speed = speed;
        }
    }

    public float GetAttackSpeed()
    {
        Animator animator = GetAnimator();
        // The animator's playback speed stands in as the attack speed; 1 when there is no
        // animator.
        return animator != null ? animator.speed : 1f;
    }

    void LateUpdate()
    {
        Animator animator = GetAnimator();
        if (animator == null || !animator.isActiveAndEnabled)
        {
            return;
        }
        AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
        // While another state is current, for example during a cross-fade into the target, nothing
        // is reported. Before any YaPlay the target is null, so whatever state plays is tracked.
        if (_target != null && !info.IsName(_target))
        {
            return;
        }
        AnimatorClipInfo[] clips = animator.GetCurrentAnimatorClipInfo(0);
        if (clips.Length == 0)
        {
            return;
        }
        // Only the first clip of the state is read, so in a blend tree only that clip's events and
        // length count.
        AnimationClip clip = clips[0].clip;
        if (info.fullPathHash != _stateHash)
        {
            _stateHash = info.fullPathHash;
            _lap = 0;
            _hitsDone = 0;
            _endDone = false;
        }

        // normalizedTime keeps growing over the loops of a looping clip. For example, a 2 s clip
        // at normalizedTime 2.3 gives time 4.6, lap 2, and time 0.6 into the current lap.
        float time = info.normalizedTime * clip.length;
        if (clip.isLooping && clip.length > 0f)
        {
            int lap = (int)(time / clip.length);
            if (lap != _lap)
            {
                _lap = lap;
                _hitsDone = 0;
            }
            time -= lap * clip.length;
        }

        // For example, OnHit events at 0.3 s and 0.8 s with time 0.6 give due 1. One hit is
        // reported, and the second follows on the frame time reaches 0.8.
        int due = 0;
        foreach (AnimationEvent e in clip.events)
        {
            if (e.functionName == kHitEventName && e.time <= time)
            {
                due++;
            }
        }
        while (_hitsDone < due)
        {
            _hitsDone++;
            Report(_hit != null ? _hit : HitEvent);
        }

        // A looping clip never reports an end. _endDone keeps a clip held at its end from
        // reporting again until the state hash changes.
        if (!clip.isLooping && info.normalizedTime >= 1f && !_endDone)
        {
            _endDone = true;
            Report(_end != null ? _end : EndEvent);
        }
    }

    private void Report(Action<object> callback)
    {
        if (callback != null)
        {
            // Callbacks receive the AnimationID boxed by YaPlay, or null if YaPlay has not been
            // called.
            callback(_playing);
        }
    }
}
