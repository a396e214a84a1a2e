/*
 * Blends an Image's color from fromColor to toColor over duation seconds, then fires finished.
 * StartPlayEffect sets the start color, resets the timer and calls Update once, so the first step
 * applies immediately. Later frames advance through Unity's own Update until the elapsed time
 * passes duation.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


//受伤扣血画面封装
public class UIInjuredFade : MonoBehaviour
{

    public Image targetImage;

    public Color fromColor = Color.white;

    public Color toColor = Color.white;

    public float duation;

    public UnityAction finished;

    private bool _isPlay;

    private float _nowTime;

    public void StartPlayEffect()
    {
        if (targetImage == null)
        {
            return;
        }

        targetImage.color = fromColor;
        _isPlay = true;
        _nowTime = 0;
        Update();
    }

    public bool IsPlayEffect()
    {
        return _isPlay;
    }

    void Update()
    {
        if (!_isPlay)
        {
            return;
        }

        if (targetImage == null)
        {
            return;
        }

        _nowTime += Time.deltaTime;

        //播放颜色
        PlayColorEffect();

        // End runs after this frame's color step; since t is then above 1, the image already shows
        // toColor.
        if (_nowTime > duation)
        {
            End();
        }
    }

    //播放颜色渐变
    private void PlayColorEffect()
    {
        targetImage.color = Color.Lerp(fromColor, toColor, GetSpeed());
    }

    private float GetSpeed()
    {
        // With zero duation this large value makes Color.Lerp, which clamps t to the 0 to 1 range,
        // return toColor at once.
        float speed = 10000;
        if (duation != 0)
        {
            speed = _nowTime / duation;
        }
        return speed;
    }

    private void End()
    {
        _isPlay = false;
        _nowTime = 0;
        if (finished != null)
        {
            finished();
        }
    }


    void OnDestroy()
    {
        finished = null;
    }
}
