/*
 * Runs an endless two-phase tween cycle on this object using TweenPos. TweenToScreenPoint starts
 * the first move toward the target, finds the named before and after children, and stores the move
 * time, wait time and target. When a move finishes, WaitForTime swaps which child is shown and
 * tweens to the same target for the wait time, which holds the object in place.
 * LoopTweenToScreenPoint then snaps the object back to its start, shows the before child again and
 * starts the next move. The two methods hand control to each other through the cached callbacks.
 */
using UnityEngine;
using UnityEngine.UI;

public class PostBackEffect : MonoBehaviour {
    //等待时间
    private float waitTime;
    //到达目标位置时间
    private float moveTime;

    private Vector3 fromPos;
    private Vector3 toPos;

    UnityEngine.Events.UnityAction waitAct;
    UnityEngine.Events.UnityAction loopAct;

    //显示的图片
    private GameObject after;
    private GameObject before;

    void Awake() {
        moveTime = 0;
        waitTime = 0;
        // Captured once in Awake, so every loop restarts from where the object was when the
        // component woke, not from where it was when TweenToScreenPoint was called.
        fromPos = transform.position;

        // The callbacks are stored once so that every tween in the cycle is given the same
        // delegate instances.
        waitAct = WaitForTime;
        loopAct = LoopTweenToScreenPoint;
    }

    public void TweenToScreenPoint(Vector3 screenPoint, float mTime, float wTime, string beforeName, string afterName) {
        TweenPos.Tween(this.gameObject, mTime, screenPoint, TweenMain.Style.Once, TweenMain.Method.Linear, waitAct, true);

        // Both children must exist; the assert only reports a missing child, and the following
        // Find would then throw on the null result.
        Debug.Assert(transform.Find(beforeName) != null);
        before = transform.Find(beforeName).gameObject;
        Debug.Assert(transform.Find(afterName) != null);
        after = transform.Find(afterName).gameObject;

        before.SetActive(true);
        after.SetActive(false);

        moveTime = mTime;
        waitTime = wTime;
        toPos = screenPoint;
    }

    /// <summary>
    /// 等待停留的时间
    /// </summary>
    public void WaitForTime() {
        //停顿等待
        TweenPos tp = this.gameObject.GetComponent<TweenPos>();
        // The finished move tween is destroyed before the hold tween is added, so only one
        // TweenPos is left on the object.
        if (tp != null) {
            Destroy(tp);
        }

        //修改要显示的图片
        before.SetActive(false);
        after.SetActive(true);

        TweenPos.Tween(this.gameObject, waitTime, toPos, TweenMain.Style.Once, TweenMain.Method.Linear, loopAct, true);
    }

    /// <summary>
    /// 开始进入循环
    /// </summary>
    public void LoopTweenToScreenPoint() {
        TweenPos tp = this.gameObject.GetComponent<TweenPos>();
        if (tp != null) {
            Destroy(tp);
        }

        // Snapping back here is what makes each move start from the Awake position instead of from
        // the target.
        transform.position = fromPos;

        before.SetActive(true);
        after.SetActive(false);

        TweenPos.Tween(this.gameObject, moveTime, toPos, TweenMain.Style.Once, TweenMain.Method.Linear, waitAct, true);
    }
}
