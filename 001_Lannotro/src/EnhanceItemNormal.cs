/*
 * Extends the base enhance item so outside code can subscribe to index and selection changes, and
 * so the item's draw order among its siblings follows its depth. Each override runs the base
 * behaviour first, then calls the delegate, if any, with this item's game object.
 */
using UnityEngine;

public class EnhanceItemNormal : EnhanceItem
{
    /// <summary>
	/// item 下标变化回调
	/// </summary>
	public Util.VoidDelegateXArgs OnIndexChange;
    /// <summary>
    /// item 选中时回调
    /// </summary>
    public Util.VoidDelegateXArgs OnSelectState;

    public override void SetIndex(int index)
    {
        base.SetIndex(index);
        if (OnIndexChange != null)
            OnIndexChange(gameObject, index);
    }

    public override void SetSelectState(bool isCenter)
    {
        base.SetSelectState(isCenter);

        if (OnSelectState != null)
            OnSelectState(gameObject, isCenter);
    }

    protected override void SetItemDepth(float depthCurveValue, int depthFactor, float itemCount)
    {
        base.SetItemDepth(depthCurveValue, depthFactor, itemCount);
        // For example, a depth curve value of 0.5 with 10 items gives sibling index 5, and the
        // cast truncates any fraction.
        int index = (int)(depthCurveValue * itemCount);
        transform.SetSiblingIndex(index);
    }

    private void OnDestroy()
    {
        OnIndexChange = null;
        OnSelectState = null;
    }
}
