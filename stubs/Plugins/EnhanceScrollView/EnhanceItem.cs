// Stand-in for EnhanceScrollView: EnhanceItem, one item of the carousel. The scroll view (or Lua) gives it
// its index, tells it when it is the centre item, and places it along the carousel curve.
using UnityEngine;

public class EnhanceItem : MonoBehaviour
{
    public int index { get; private set; }
    public bool isCenter { get; private set; }

    public virtual void SetIndex(int index) { this.index = index; }

    public virtual void SetSelectState(bool isCenter) { this.isCenter = isCenter; }

    /// <summary>Places the item: position and scale on the carousel, and its depth from the curve value.</summary>
    public void UpdateScrollViewItem(Vector3 localPosition, float scale, float depthCurveValue, int depthFactor, float itemCount)
    {
        transform.localPosition = localPosition;
        transform.localScale = new Vector3(scale, scale, 1f);
        SetItemDepth(depthCurveValue, depthFactor, itemCount);
    }

    protected virtual void SetItemDepth(float depthCurveValue, int depthFactor, float itemCount) { }
}
