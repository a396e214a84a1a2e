using UnityEngine;
using System;

/// <summary>
/// 贝塞尔曲线(Bézier curve)
/// </summary>
[Serializable]
public class Bezier:UnityEngine.Object
{
    private Vector3 startPos;
    private Vector3 endPos;
    private Vector3 p0;
    private Vector3 p1;
    
    public void SetBezier(Vector3 v0,Vector3 v1,Vector3 v2,Vector3 v3)
    {
        startPos = v0;
        p0 = v1;
        p1 = v2;
        endPos = v3;
    }

    /// <summary>
    /// 一阶贝塞尔曲线
    /// </summary>
    /// <param t="P0">起点</param>
    /// <param t="P1">终点</param>
    /// <param t="t">当前进度</param>
    /// <returns></returns>
    Vector3 BezierCurve(Vector3 P0, Vector3 P1, float t)
    {
        Vector3 result = Vector3.zero;
        float onceT = 1 - t;
       
        result = onceT * P0 + P1 * t;

        return result;
    }

    /// <summary>
    /// 二阶贝塞尔曲线
    /// </summary>
    /// <param t="P0">起点</param>
    /// <param t="P1">控制点</param>
    /// <param t="P2">终点</param>
    /// <param t="t">当前进度</param>
    /// <returns></returns>
    Vector3 BezierCurve(Vector3 P0, Vector3 P1, Vector3 P2,float t)
    {
        Vector3 result = Vector3.zero;

        // Quadratic form with weights (1-t)², 2t(1-t) and t², which add up to 1 for any t.
        float onceT = (1- t) * (1- t);
        float twiceT = t * (1- t);
        float thirdT = t * t;
        result =  P0 *onceT + 2*twiceT*P1 + thirdT * P2;

        return result;
    }
	
    /// <summary>
    /// 三阶贝塞尔曲线
    /// </summary>
    /// <param t="P0">起点</param>
    /// <param t="P1">控制点1</param>
    /// <param t="P2">控制点2</param>
    /// <param t="P3">终点</param>
    /// <param t="t">当前进度</param>
    /// <returns></returns>
    Vector3 BezierCurve(Vector3 P0, Vector3 P1, Vector3 P2, Vector3 P3, float t)
    {
        Vector3 result = Vector3.zero;

        // Cubic Bernstein weights. At t = 0.5 they are 0.125, 0.375, 0.375 and 0.125 once the
        // factor of 3 is applied.
        float oneT = (1 - t) * (1 - t) * (1 - t);
        float twiceT = (1 - t) * (1 - t)* t;
        float thirdT =t* t *(1 - t) ;
        float forthT = t * t * t;
        result = P0 * oneT + 3 * twiceT * P1 +3*thirdT* P2 + P3*forthT;

        return result;
    }
    /// <summary>
    /// 获取某一t值时贝塞尔曲线的点
    /// </summary>
    /// <param name="t"></param>
    /// <returns></returns>
    public Vector3 GetPointAtTime(float t)
    {
        // t is not clamped. Values outside 0..1 extrapolate past the end points.
        return BezierCurve(startPos, p0, p1, endPos, t);
    }
}
