/*
 * Turns touch phases into map calls: a second tap within 200 ms centres and zooms in, a one-finger
 * drag scrolls, and a pinch zooms about the fingers' midpoint. Previous positions and tap flags
 * carry state between calls. A double vector with implicit Vector2 conversions is declared
 * alongside.
 */
using System;
using UnityEngine;
using com.amap.api;

 
public struct Vector2d
{
    public const double kEpsilon = 5E-324;
    public double x;
    public double y;
    public Vector2d(double x, double y)
    {
        this.x = x;
        this.y = y;
    }

    public static Vector2d operator *(float d, Vector2d a)
    {
        a.x *= d;
        a.y *= d;

        return a;
    }

    public static Vector2d operator *(Vector2d a, float d)
    {
        a.x *= d;
        a.y *= d;

        return a;
    }

    public static implicit operator Vector2(Vector2d v)
    {
        Vector2 v2 = new Vector2((float)v.x, (float)v.y);
        return v2;
    }

    public static implicit operator Vector2d(Vector2 v)
    {
        // The cast to float means a converted Vector2 gains no extra precision.
        Vector2d v2 = new Vector2d((float)v.x, (float)v.y);
        return v2;
    }
   
}

namespace com.amap.api
{
    public class TouchControl
    {
            
        public TouchControl(AMap aMap)
        {
            _aMap = aMap;
            center.x = _aMap.width / 2;
            center.y= _aMap.height / 2;
        }

        /// <summary>
        /// 单点触摸响应
        /// 双击事件，拖动事件
        /// </summary>
        /// <param name="type"> 触摸状态</param>
        /// <param name="pos"> 触摸点 </param>
        public void TouchOne(TouchPhase type,Vector2 pos)
        {
            // Unity counts touch y from the bottom; this flips it to count from the top of the map
            // height.
            pos.y = _aMap.height - pos.y;
            switch (type)
            {
                case TouchPhase.Began:
                    {
                        // A Began within 200 ms of the last one, with no move between, is a double
                        // tap: taps at 0 and 150 ms zoom in, while taps at 0 and 250 ms start a
                        // new first tap.
                        if (isDoubleTouch && (DateTime.Now - toucheStartTime).TotalMilliseconds <= 200)
                        {
                            _aMap.SetPointToCenter((int)pos.x, (int)pos.y);
                            _aMap.ZoomIn();
                            isDoubleTouch = false;
                            toucheStartTime = DateTime.Now;
                        }
                        else
                        {
                            toucheStartTime = DateTime.Now;
                            isDoubleTouch = true;
                            isOneTouch = true;
                        }
                    }
                    break;
                case TouchPhase.Moved:
                    {
                        if (isOneTouch)
                        {
                            // The delta is previous minus current, so a finger moving from
                            // (100,200) to (110,190) gives ScrollBy(-10, 10).
                            preTouchPos -= pos;
                            _aMap.ScrollBy((float)preTouchPos.x, (float)preTouchPos.y);
                        }
                        
                        isDoubleTouch = false;
                    }
                    break;
                case TouchPhase.Ended:
                    {
                       
                        isOneTouch = false;
                        return;
                    }
            }
            // Every phase other than Ended stores the position for the next Moved; after a pinch
            // the first move only records it, since isOneTouch was cleared.
            if (!isOneTouch)
            {
                isOneTouch = true;
            }
            preTouchPos = pos;
        }

        /// <summary>
        /// 双点触摸
        /// 进行地图缩放
        /// </summary>
        /// <param name="type1"> 触摸点1 的状态 </param>
        /// <param name="pos1"> 触摸点1 的位置 </param>
        /// <param name="type2"> 触摸点2 的状态 </param>
        /// <param name="pos2"> 触摸点2 的位置 </param>
        public void TouchTwo(TouchPhase type1, Vector2 pos1, TouchPhase type2, Vector2 pos2)
        {
            
            isOneTouch = false;
            if (type1 == TouchPhase.Moved && type2 == TouchPhase.Moved)
            {
                // Ratio of the new finger distance to the previous one, minus 1: going from 100 to
                // 110 pixels gives 0.1. Changes of 30% or more, or a previous distance of zero,
                // produce no zoom.
                float range = (pos2 - pos1).magnitude / (touchPos2 - touchPos1).magnitude - 1;
                if (Math.Abs(range) < 0.3f)
                {
                    // The midpoint is in Unity screen coordinates, without the y flip that
                    // TouchOne applies.
                    Vector2 mPos = pos2 + pos1;
                    mPos *= 0.5f;
                    _aMap.ZoomBy(range, (int)mPos.x, (int)mPos.y);
                }
            }
            // Stored on every call, whatever the phase, so the next ratio compares against this
            // frame.
            touchPos1 = pos1;
            touchPos2 = pos2;
        }

        public void SetDoubleTouch(bool isDoubleTouch)
        {
            this.isDoubleTouch = isDoubleTouch;
        }
        Vector2 touchStartPos;
        Vector2 preTouchPos;
        Vector2 center;
        DateTime toucheStartTime;
        bool isDoubleTouch;
        bool isOneTouch;
        AMap _aMap;
        Vector2 touchPos1;
        Vector2 touchPos2;
    }
}
