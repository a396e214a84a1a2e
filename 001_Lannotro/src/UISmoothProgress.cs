/*
 * Slides the _progress transform along one axis so the visible part tracks fillAmount, measured
 * against this object's RectTransform size. Update either maps fillAmount straight to a position,
 * or, after SetAnimationMove, steps it toward a target each frame first. It also runs in the
 * editor. Without _progress the component disables itself.
 */
using UnityEngine;  
  
[ExecuteInEditMode]  
public class UISmoothProgress : MonoBehaviour  
{  
    public Transform _progress;  
  
    public bool _isNegative = false;  
    public bool _isHorizontal = true;  

    private float _endFillAmount;  
    
    [Range(0, 1)]  
    public float _moveSpeed = 0.02f;  
    [Range(0, 1)]  
    public float fillAmount;  
  
    private float _runSpeed;  

    private bool _isAnimation;  
  
    private Rect _org;  
  
    private Vector3 _move;  
  
    void OnEnable()  
    {  
        InitSmoothProgressBar();  
    }  
  
    void Start()  
    {  
        InitSmoothProgressBar();  
    }  
  
    void Update()  
    {  
        if (_progress == null)  
        {  
            enabled = false;  
            return;  
        }  

        if (_isAnimation)  
        {  
            ChangeMoveBySpeed();  
        }  
        else  
        {  
            ChangeMove();  
        }  

        _progress.localPosition = _move;  
    }

    void ChangeMoveBySpeed()  
    {  
        fillAmount += _runSpeed;  
        // The value is clamped once it reaches or passes the target. From 0.5 toward 0.55 at 0.02
        // it goes 0.52, 0.54, then 0.56, which is set to 0.55 and ends the animation.
        if ((_runSpeed > 0 && fillAmount >= _endFillAmount) || 
            (_runSpeed < 0 && fillAmount <= _endFillAmount))  
        {  
            fillAmount = _endFillAmount;  
            _isAnimation = false;  
        }  

        ChangeMove();  
    }  
  
    void ChangeMove()  
    {  
        if (_isHorizontal)  
        {  
            _move.x = GetPositionByPercentage(ref fillAmount);  
        }  
        else  
        {  
            _move.y = GetPositionByPercentage(ref fillAmount);  
        }  
    }  
  
    /// <summary>
    /// A full bar gives offset 0. With width 200 and percent 0.25, the result is -150, or +150 when
    /// _isNegative is set.
    /// </summary>
    float GetPositionByPercentage(ref float percent)  
    {  
        float position;  
        if (_isNegative)  
        {  
            if (_isHorizontal)  
            {  
                position = _org.width * (1 - percent);  
            }  
            else  
            {  
                position = _org.height * (1 - percent);  
            }  
        }  
        else  
        {  
            if (_isHorizontal)  
            {  
                position = _org.width * (percent - 1);  
            }  
            else  
            {  
                position = _org.height * (percent - 1);  
            }  
        }  
        
        return position;  
    }

    public void InitSmoothProgressBar()  
    {  
        RectTransform rt = GetComponent<RectTransform>();  
        // The size is read only here, so a later resize takes effect only after re-initialising.
        _org = rt.rect;  
  
        if (_progress == null)  
        {  
            enabled = false;  
            return;  
        }  
  
        // Only one axis of _move is written later, so the other stays 0 in localPosition.
        _move = Vector3.zero;  
    }  

    public void SetAnimationMove(float tofillAmount)  
    {  
        _isAnimation = true;  
        _endFillAmount = tofillAmount;  
        // When the target equals the current value, the speed is negative; the first step passes
        // below the target and is clamped back onto it.
        if (tofillAmount > fillAmount)  
        {  
            _runSpeed = _moveSpeed;  
        }  
        else  
        {  
            _runSpeed = -_moveSpeed;  
        }  
    }   
} 
