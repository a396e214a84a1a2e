/*
 * Adds alpha control to a normal enhance item through a CanvasGroup that is fetched or added on
 * the first SetAlpha call and then reused.
 */
using UnityEngine;

public class EnhanceItemSoldier : EnhanceItemNormal
{
    protected CanvasGroup _canvasGroup;

    private void InitCanvasGroup()
    {
        _canvasGroup = gameObject.GetComponent<CanvasGroup>();
        if (_canvasGroup == null)
        {
            _canvasGroup = gameObject.AddComponent<CanvasGroup>();
        }
    }
    /// <summary>
    /// 动态设置Alpha值
    /// </summary>
    /// <param name="alpha"></param>
	public void SetAlpha(float alpha)
    {
        if (_canvasGroup == null)
        {
            InitCanvasGroup();
        }
        _canvasGroup.alpha = alpha;
    }
}
