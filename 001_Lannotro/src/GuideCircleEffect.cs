/*
 * Shows a circle animation next to this UI element whenever an animation event calls
 * AnimationCallback. On the first call it instantiates circlePrefab under this object's parent,
 * gives its renderers the sorting order of the nearest Canvas, and places it at offset. Every
 * call, including the first, restarts animName from the beginning.
 */
using UnityEngine;

public class GuideCircleEffect : MonoBehaviour
{
    /// <summary>
    /// 圆形动画预制件
    /// </summary>
    public GameObject circlePrefab;

    /// <summary>
    /// 圆动画实例
    /// </summary>
    GameObject circleEffect;

    /// <summary>
    /// 圆动画实例上的animator组件
    /// </summary>
    Animator anim;

    /// <summary>
    /// 动画所在层级
    /// </summary>
    public int animLayer = 0;

    /// <summary>
    /// 动画名称
    /// </summary>
    public string animName = "e_ui_circle02";

    /// <summary>
    /// 偏移值
    /// </summary>
    public Vector2 offset = new Vector2(0, 0);

    // Use this for initialization
    void Start()
    {
        // This check only logs; AnimationCallback still tries to instantiate the prefab.
        if (circlePrefab == null)
        {
            Debug.LogError("没有绑定圆形特效预制件");
        }
    }

    /// <summary>
    /// 动画关键帧回调
    /// </summary>
    public void AnimationCallback()
    {
        // The instance is created once and reused, so later callbacks only restart the animation.
        if (circleEffect == null)
        {
            //创建圆动画实例对象
            circleEffect = GameObject.Instantiate(circlePrefab, this.transform.parent);

            Canvas canvas = this.transform.parent.GetComponent<Canvas>();
            if (canvas == null)
            {
                // GetComponentInParent searches the parent and then its ancestors for the closest
                // Canvas.
                canvas = this.transform.parent.GetComponentInParent<Canvas>();
            }
            int sortorder = canvas.sortingOrder;
            Renderer[] rds = circleEffect.GetComponentsInChildren<Renderer>();
            for (int i = 0; i < rds.Length; i++)
            {
                // The copied sortingOrder makes the circle's renderers sort at the same order as
                // the canvas.
                rds[i].sortingOrder = sortorder;
            }
            // The Vector2 offset sets local x and y, with z set to 0.
            circleEffect.transform.localPosition = offset;

            anim = circleEffect.GetComponent<Animator>();
            if (anim == null)
            {
                Debug.LogError(circleEffect.name + "没有Animator组件");
            }
        }
        // A normalized time of 0 restarts the state from its start, even when it is already
        // playing.
        anim.Play(animName, animLayer, 0);
    }
}
