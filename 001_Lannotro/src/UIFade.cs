/*
 * Runs an alpha fade over duration seconds, writing each value through a UIAlpha component and
 * adding one if it is absent. StartFade fires started and resets the timer. Update then adds frame
 * time and, in gradual mode, interpolates from from to to until time reaches duration. FinishFade
 * then writes to through an existing UIAlpha and fires finished. StopFade halts the fade without
 * setting a value or invoking any callback.
 */
using UnityEngine;
using UnityEngine.Events;

public class UIFade : MonoBehaviour
{
    public float to = 1f;

    /// <summary>
    /// A negative value makes CheckGrad skip interpolation, so the fade only ends with FinishFade's
    /// write.
    /// </summary>
    public float from = -1f;

    /// <summary>
    /// With zero, the first Update after StartFade already meets the end test and calls FinishFade.
    /// </summary>
    public float duration = 0;

    public UnityAction finished;

    public UnityAction started;

    public bool isAwakeStart = false;

    private float timeDe = 0f;

    private bool isStart = false;

    //是否执行渐变值
    private bool isGrad = false;

    //开始渐变值
    public void StartFade(bool _isGrad)
    {
        if (started != null)
        {
            started();
        }

        isStart = true;
        timeDe = 0;

        isGrad = _isGrad;

        if (_isGrad)
        {
            CheckGrad();
        }
    }

    void Awake()
    {
        if (isAwakeStart)
        {
            StartFade(true);
        }
    }

    void Update()
    {
        if (isStart)
        {
            timeDe += Time.deltaTime;

            CheckGrad();

            if (timeDe >= duration)
            {
                FinishFade();
            }
        }
    }


    //每帧执行
    private void CheckGrad()
    {
        if (!isGrad || from < 0)
        {
            return;
        }

        // For example, from 0, to 1, duration 2 and timeDe 0.5 give value 0.25 and alpha 0.25.
        float value = timeDe / duration;

        // Zero duration or overshoot forces value 1, so the result below equals to.
        if (value > 1 || duration == 0)
        {
            value = 1;
            SetAlpha(to);
        }

        float pdValue = (to - from) * value + from;

        SetAlpha(pdValue);
    }


    /// <summary>
    /// 设置值为终点值
    /// </summary>
    public void FinishFade()
    {
        isStart = false;
        timeDe = 0;

        //如果本组件存在说明之前已经添加了，值不需要处理，显示终点值
        UIAlpha uiAlpha = gameObject.GetComponent<UIAlpha>();
        if (uiAlpha)
        {
            uiAlpha.alpha = to;
            SetAlpha(to);
        }

        if (finished != null)
        {
            finished();
        }
    }

    /// <summary>
    /// 停止渐变，不设置值和回调
    /// </summary>
    public void StopFade()
    {
        isStart = false;
        timeDe = 0;
    }

    /// <summary>
    /// 设置本物体Alpha值用来响应渐变
    /// </summary>
    /// <param name="alpha"></param>
    public void SetAlpha(float alpha)
    {
        UIAlpha uialpha = gameObject.GetComponent<UIAlpha>();

        if (null == uialpha)
        {
            uialpha = gameObject.AddComponent<UIAlpha>();
        }

        if (null == uialpha)
        {
            return;
        }
        uialpha.UpdateAlpha(alpha);
    }

    /// <summary>
    /// Dropping the callbacks releases the listeners once this object is gone.
    /// </summary>
    void OnDestroy()
    {
        finished = null;
        started = null;
    }
}
