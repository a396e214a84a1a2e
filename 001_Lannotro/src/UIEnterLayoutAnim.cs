/*
 * Plays an entry animation on a grid, vertical or horizontal layout group by inflating its spacing
 * and leading padding by a full screen width or height, then easing both back to their recorded
 * values. Start detects which layout component is present, which fixes the direction, and then
 * calls StartAnim. StartAnim inflates the values and resets the timer, and Update then eases them
 * each frame until the duration ends and the originals are restored. The original values are read
 * only on the first start, guarded by isInit. OnEnable replays the animation on later activations
 * when playEveryTime is set.
 */
using UnityEngine;
using UnityEngine.UI;

//UI的布局组件设置为该脚本，播放布局组件的入场动画效果
public class UIEnterLayoutAnim : MonoBehaviour
{
    private enum LayoutEnum
    {
        empty,
        grid,
        vertical,
        horizontal
    }

    /// <summary>
    /// Screen pixels covered per second at speed 1.
    /// </summary>
    private const float kUnitSpeed = 1080f;
    private float duration = 0;
    private float offset = 0;
    public float speed = 1;

    [Tooltip("勾选是水平入场，不勾选是垂直入场")]
    public bool isHoriziontal;

    [Tooltip("是否每次都播放")]
    public bool playEveryTime = true;                       //当进入界面的时候 是播放一次还是 每次进行都再次播放动画

    private bool isInit = true;                             //初始化的时候是第一次进来的时候 让之初始化一次 之后就不再进行初始化了

    private bool isStart = false;

    private Vector2 layoutGridSpacing;
    private float layoutSpacing;
    /// <summary>
    /// Holds the left padding for horizontal directions and the top padding for vertical ones.
    /// </summary>
    private int layoutPadding;

    private float timer = 0;

    private LayoutEnum layoutEnum = LayoutEnum.empty;

    void Start()
    {
        System.Type[] typeArr = { typeof(GridLayoutGroup), typeof(VerticalLayoutGroup), typeof(HorizontalLayoutGroup) };
        // A grid keeps the inspector's isHoriziontal; vertical and horizontal layouts force the
        // direction to match their axis.
        bool[] isHoriArr = { isHoriziontal, false, true };
        LayoutEnum[] layoutArr = { LayoutEnum.grid, LayoutEnum.vertical, LayoutEnum.horizontal };

        // The first match wins in this order, so an object with both a grid and another layout is
        // treated as a grid.
        for (int i = 0; i < typeArr.Length; i++)
        {
            if (GetComponent(typeArr[i]) != null)
            {
                isHoriziontal = isHoriArr[i];
                layoutEnum = layoutArr[i];
                break;
            }
        }
        // With no layout found, StartAnim still sets isStart, but Update's switch then does
        // nothing.
        if (layoutEnum == LayoutEnum.empty)
            Debugger.LogError("该对象没有布局组件");

        StartAnim();
    }

    void Update()
    {
        if (isStart)
        {
            switch (layoutEnum)
            {
                case LayoutEnum.grid:
                    UpdateGridEnter();
                    break;
                case LayoutEnum.vertical:
                    UpdateVerticalEnter();
                    break;
                case LayoutEnum.horizontal:
                    UpdateHorizontalEnter();
                    break;
                default:
                    break;
            }
        }
    }

    public void StartAnim()
    {
        if (isHoriziontal)
        {
            offset = Screen.width;
        }
        else
        {
            offset = Screen.height;
        }

        // Example: a 1920-pixel-wide screen with speed 2 gives 1920 / 2160, about 0.89 seconds;
        // speed must be positive for the duration to be finite.
        duration = offset / (kUnitSpeed * speed);

        switch (layoutEnum)
        {
            case LayoutEnum.grid:
                StartGridEnter();
                break;
            case LayoutEnum.vertical:
                StartVerticalEnter();
                break;
            case LayoutEnum.horizontal:
                StartHorizontalEnter();
                break;
            default:
                break;
        }

        // The timer is reset after the inflation, so Update's first frame eases from the full
        // offset.
        isStart = true;
        timer = 0;
    }

    private void StartGridHorizontalEnter()
    {
        // Originals are captured only the first time any start method runs, so a replay never
        // records the inflated values set below as originals.
        if (isInit)
        {
            isInit=false;
            layoutGridSpacing = GetComponent<GridLayoutGroup>().spacing;
            layoutPadding = GetComponent<GridLayoutGroup>().padding.left;
        }
        GetComponent<GridLayoutGroup>().spacing = layoutGridSpacing + new Vector2(offset, 0);
        // The cast truncates the offset, because padding is an integer number of pixels.
        GetComponent<GridLayoutGroup>().padding.left = layoutPadding + (int)offset;
    }

    private void StartGridVerticalEnter()
    {
        if (isInit)
        {
            isInit = false;
            layoutGridSpacing = GetComponent<GridLayoutGroup>().spacing;
            layoutPadding = GetComponent<GridLayoutGroup>().padding.top;
        }
        GetComponent<GridLayoutGroup>().spacing = layoutGridSpacing + new Vector2(0, offset);
        GetComponent<GridLayoutGroup>().padding.top = layoutPadding + (int)offset;
    }

    private void StartGridEnter()
    {
        if (isHoriziontal)
        {
            StartGridHorizontalEnter();
        }
        else
        {
            StartGridVerticalEnter();
        }
    }

    private void StartVerticalEnter()
    {
        if (isInit)
        {
            isInit = false;
            layoutSpacing = GetComponent<VerticalLayoutGroup>().spacing;
            layoutPadding = GetComponent<VerticalLayoutGroup>().padding.top;
        }
        GetComponent<VerticalLayoutGroup>().spacing = layoutSpacing + offset;
        GetComponent<VerticalLayoutGroup>().padding.top = layoutPadding + (int)offset;
    }

    private void StartHorizontalEnter()
    {
        if (isInit)
        {
            isInit = false;
            layoutSpacing = GetComponent<HorizontalLayoutGroup>().spacing;
            layoutPadding = GetComponent<HorizontalLayoutGroup>().padding.left;
        }
        GetComponent<HorizontalLayoutGroup>().spacing = layoutSpacing + offset;
        GetComponent<HorizontalLayoutGroup>().padding.left = layoutPadding + (int)offset;
    }

    private void UpdateHorizontalEnter()
    {
        timer = timer + Time.deltaTime;
        // radio eases from 0 to 1 over the duration, so spacing and padding shrink by offset * (1
        // - radio) from the full offset down to zero.
        var radio = CalculateFactor(timer / duration);
        var radio2 = CalculateFactor2(timer / duration);
        var spacing = layoutSpacing + offset * (1 - radio);
        GetComponent<HorizontalLayoutGroup>().spacing = spacing;

        var pl = layoutPadding + (int)(offset * (1 - radio));
        GetComponent<HorizontalLayoutGroup>().padding.left = pl;

        // Once the duration has passed, the exact originals are written back, which drops any
        // truncation left in the eased padding, and the animation stops.
        if (timer >= duration)
        {
            GetComponent<HorizontalLayoutGroup>().spacing = layoutSpacing;
            GetComponent<HorizontalLayoutGroup>().padding.left = layoutPadding;
            isStart = false;
        }
    }

    private void UpdateGridHorizontalEnter()
    {
        timer = timer + Time.deltaTime;
        var radio = CalculateFactor(timer / duration);
        var radio2 = CalculateFactor2(timer / duration);
        var spacing = layoutGridSpacing + new Vector2(offset, 0) * (1 - radio);
        GetComponent<GridLayoutGroup>().spacing = spacing;

        var pl = layoutPadding + (int)(offset * (1 - radio));
        GetComponent<GridLayoutGroup>().padding.left = pl;

        if (timer >= duration)
        {
            GetComponent<GridLayoutGroup>().spacing = layoutGridSpacing;
            GetComponent<GridLayoutGroup>().padding.left = layoutPadding;
            isStart = false;
        }
    }

    private void UpdateGridEnter()
    {
        if (isHoriziontal)
        {
            UpdateGridHorizontalEnter();
        }
        else
        {
            UpdateGridVerticalEnter();
        }
    }

    private void UpdateVerticalEnter()
    {
        timer = timer + Time.deltaTime;
        var radio = CalculateFactor(timer / duration);
        var radio2 = CalculateFactor2(timer / duration);
        var spacing = layoutSpacing + offset * (1 - radio);
        GetComponent<VerticalLayoutGroup>().spacing = spacing;

        var pl = layoutPadding + (int)(offset * (1 - radio));
        GetComponent<VerticalLayoutGroup>().padding.top = pl;

        if (timer >= duration)
        {
            GetComponent<VerticalLayoutGroup>().spacing = layoutSpacing;
            GetComponent<VerticalLayoutGroup>().padding.top = layoutPadding;
            isStart = false;
        }
    }

    private void UpdateGridVerticalEnter()
    {
        timer = timer + Time.deltaTime;
        var radio = CalculateFactor(timer / duration);
        var radio2 = CalculateFactor2(timer / duration);
        var spacing = layoutGridSpacing + new Vector2(0, offset) * (1 - radio);
        GetComponent<GridLayoutGroup>().spacing = spacing;

        var pl = layoutPadding + (int)(offset * (1 - radio));
        GetComponent<GridLayoutGroup>().padding.top = pl;

        if (timer >= duration)
        {
            GetComponent<GridLayoutGroup>().spacing = layoutGridSpacing;
            GetComponent<GridLayoutGroup>().padding.top = layoutPadding;
            isStart = false;
        }
    }

    /// <summary>
    /// Ease curve t - sin(2πt)/(2π), clamped to 0..1: it gives 0 at t=0, 0.5 at t=0.5 and 1 at t=1,
    /// with zero slope at both ends. Example: t=0.25 gives 0.25 - 1/(2π), about 0.091.
    /// </summary>
    private float CalculateFactor(float val)
    {
        val = Mathf.Clamp01(val);
        val = val - Mathf.Sin(val * 2 * Mathf.PI) / (2 * Mathf.PI);
        return val;
    }

    /// <summary>
    /// Sine ease-out sin(πt/2) over clamped t; for example, t=0.5 gives about 0.707.
    /// </summary>
    private float CalculateFactor2(float val)
    {
        val = Mathf.Clamp01(val);
        val = Mathf.Sin(Mathf.PI / 2 * val);
        return val;
    }

    private void OnEnable()
    {
        // !isInit means a start method has already captured the originals, so this replays only on
        // activations after the first one; the first run comes from Start.
        if (playEveryTime && !isInit)
        {
            StartAnim();
        }
    }
}
