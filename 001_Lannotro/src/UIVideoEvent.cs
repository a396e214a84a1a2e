/*
 * Passes the VideoPlayer's loopPointReached signal, raised when playback reaches its end, to
 * onEndReached when it is set. The handler is added in Awake.
 */
using UnityEngine;
using UnityEngine.Video;

[RequireComponent(typeof(VideoPlayer))]
public class UIVideoEvent : MonoBehaviour {
    public Util.VoidDelegateXArgs onEndReached;

    VideoPlayer _vp;

    void Awake() {
        _vp = gameObject.GetComponent(typeof(VideoPlayer)) as VideoPlayer;
        _vp.loopPointReached += EndReached;
    }

    void EndReached(VideoPlayer vp) {
        if (onEndReached != null)
            onEndReached();
    }
}
