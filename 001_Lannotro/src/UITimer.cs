/*
 * Adds up frame time and calls onTimer on every frame once time is reached, until ResetTimer sets
 * the count back to zero.
 */
using UnityEngine;

public class UITimer : MonoBehaviour {

    public float time;
    public Util.VoidDelegateXArgs onTimer;

    float gone;

    void Update() {
        gone += Time.deltaTime;
        if (gone >= time && onTimer != null) {
            onTimer();
        }
    }

    public void ResetTimer() {
        gone = 0;
    }
}
