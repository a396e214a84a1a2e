/*
 * Pulses a MeshRenderer material's alpha between MinAlpha and MaxAlpha and keeps its RGB. OnEnable
 * takes the current color as two endpoints. Update moves a normalized time forward on the fight
 * clock and lerps between them. Revert restarts the clock after each full pass. Get adds the
 * component or reuses an existing one, and hooks up the renderer.
 */
using UnityEngine;
/// <summary>
/// 渐变/闪烁
/// </summary>
public class ImageAlphaFade : MonoBehaviour
{
    public MeshRenderer meshRender = null;
    public float MinAlpha = 0;//最小
    public float MaxAlpha = 1;//最大
    public float OneTime = 1;//一次需要多少秒
    public bool IsLinear = true;//是否线性互相转换
    protected Color fromColor = Color.black;
    protected Color toColor = Color.black;
    protected float delta = 0.0f;
    protected float time = 0.0f;
    private void OnEnable()
    {
        if (meshRender != null)
        {
            delta = 0.0f;
            time = 0.0f;
            var color = meshRender.material.color;
            fromColor = new Color(color.r, color.g, color.b, MinAlpha);
            toColor = new Color(color.r, color.g, color.b, MaxAlpha);
        }
    }
    private void Update()
    {
        if (meshRender != null)
        {
            delta += FightTime.deltaTime;
            // Example: with OneTime 2 and delta 0.5, time is 0.25, so the color is a quarter of
            // the way from fromColor to toColor. Color.Lerp clamps time above 1, so an overshoot
            // lands exactly on toColor.
            time = delta / OneTime;
            meshRender.material.color = Color.Lerp(fromColor, toColor, time);
            if (time >= 1.0f)
            {
                Revert();
            }
        }
    }
    /// <summary>
    /// 反转颜色变化
    /// </summary>
    protected void Revert()
    {
        // Without IsLinear the endpoints stay fixed, so the alpha snaps back to fromColor and
        // fades again (a sawtooth), rather than fading back and forth.
        if (IsLinear)
        {
            var color = fromColor;
            fromColor = toColor;
            toColor = color;
        }
        delta = 0.0f;
    }
    /// <summary>
    /// 获取一个图片渐变插件(如果没有创建一个新的，有则直接返回)
    /// </summary>
    public static ImageAlphaFade Get(GameObject gameObj)
    {
        if (gameObj == null)
        {
            return null;
        }
        var meshRender = gameObj.GetComponent<MeshRenderer>();
        if (meshRender == null)
        {
            return null;
        }
        var imgFade = gameObj.GetComponent<ImageAlphaFade>();
        if (imgFade == null)
        {
            imgFade = gameObj.AddComponent<ImageAlphaFade>();
        }
        imgFade.meshRender = meshRender;
        return imgFade;
    }
}
