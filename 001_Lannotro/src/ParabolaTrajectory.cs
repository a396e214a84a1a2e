/*
 * Plans and follows a path from startPosition to targetPosition in a vertical plane, with z as
 * horizontal distance and y as height above the start. InitTrajectory chooses one of three paths:
 * a straight line at linearSpeed, straight interpolation for steep targets, or a parabola through
 * both ends whose launch slope is raised until its top is not past the target. CalcPosition gives
 * the point for costTime, and OnUpdatePosition fires the top callback once the height starts
 * falling.
 */
using UnityEngine;

/// <summary>
/// 抛物线轨迹
/// </summary>
public class ParabolaTrajectory : Trajectory
{    
    public TrajectoryType trajectoryType = TrajectoryType.Parabola;

    protected enum FunctionType
    {
        Curve,         // 曲线
        Interpolation  // 插值
    }
    public enum TrajectoryType
    {
        Parabola,   // 抛物线
        Linear      // 直线
    }

    public bool isDebug;

    /// <summary>
    /// Serves as the x coefficient of y = _a·x² + b·x, which is the slope at the start point.
    /// InitCurve may raise it and never restores it, so a later Init starts from the raised value.
    /// </summary>
    public float b = 0.35f;     // 抛物线对称轴
    public float g = 30;         // 引力

    #region 抛物线-参数

    private float _a;           // 抛物线y轴2次项系数，抛物线上下限都通过调整这个值来达成

    private const float kDebugInterval = 0.1f;
    private float _nextDebugTime = 0;

    #endregion

    #region 抛物线-峰值

    private const float angleAjastFactor = 10;

    /// <summary>
    /// In degrees; a target whose elevation is above this value minus kTolerance is reached by
    /// straight interpolation.
    /// </summary>
    public float angleToInterpolate;
    private float _xp;
    private float _yp;
    private float _adjustVal;

    #endregion

    #region 抛物线-终点与方向

    private FunctionType _funcType = FunctionType.Curve;

    // 把起点转换为原点之后的终点坐标
    private float _xe;
    private float _ye;

    private const float kTolerance = 0.1f;

    /// <summary>
    /// 起点到终点方向在水平面上的弧度
    /// </summary>
    private float _dirToFloorRadian;
    private float _distanceX;
    private float _journeyLength;

    #endregion

    public float linearSpeed = 10;

    /// <summary>
    /// 最高点回调
    /// </summary>
    private Util.VoidDelegateXArgs _highestCallBack;

    public override void Start()
    {
        base.Start();
        Init();
    }

    public override void Init()
    {
        base.Init();
        InitTrajectory();
    }

    private void InitTrajectory()
    {
        Vector3 endPos = Util.GetXZProj(targetPosition);
        Vector3 startPos = Util.GetXZProj(startPosition);
        Vector3 distanceV = endPos - startPos;
        _distanceX = distanceV.magnitude;

        _xe = _distanceX;
        _ye = targetPosition.y - startPosition.y;

        if (trajectoryType == TrajectoryType.Linear)
        {
            _journeyLength = Vector3.Distance(targetPosition, startPosition);
            // The path is stopped at once when one frame's step already covers it or it lies
            // within stoppingDistance.
            if (linearSpeed * Time.deltaTime >= _journeyLength || _journeyLength <= stoppingDistance)
            {
                Stop();
            }

            totalTime = _journeyLength / linearSpeed;
            return;
        }

        _dirToFloorRadian = Mathf.Atan(_ye / _xe);

		float degree=_dirToFloorRadian*Mathf.Rad2Deg;
		if(degree> angleToInterpolate - kTolerance)
		{
			_funcType=FunctionType.Interpolation;
			InitInterpolation();
			return;
		}

        InitCurve();
    }

	private void InitInterpolation()
	{
		// Free-fall time through the height gap, e.g. |_ye| 15 with g 30 gives 1 s.
		totalTime = Mathf.Sqrt(2 * Mathf.Abs (_ye) / g);
		_funcType = FunctionType.Interpolation;
	}

    private void InitCurve()
    {
        CalcCurve();
        CalcPeak();
        float angleMin = Mathf.Atan(b);
        // Each raise adds a tenth of the angle between the start-to-target direction and vertical.
        _adjustVal = (Mathf.PI / 2 - _dirToFloorRadian) / angleAjastFactor;
        
        // At or below the start-to-target slope, _a is zero or positive and the curve has no top
        // ahead, so the launch is set steeper than that slope.
        if (_dirToFloorRadian >= angleMin)
        {
            angleMin = _dirToFloorRadian;
            angleMin = IncreaseSlopeMildly(angleMin);
            b = Mathf.Tan(angleMin);

            CalcCurve();
            CalcPeak();
        }

        // Raises the slope while the top lies past the target, so the object is already falling
        // when it arrives.
        while (_xe < _xp)
        {
            angleMin = IncreaseSlopeMildly(angleMin);
            b = Mathf.Tan(angleMin);
            CalcCurve();
            CalcPeak();
        }

        if (_yp >= _ye)
        {
            // Rise time to the top plus fall time down to the target height. Example: _xe 10, _ye
            // 0 and b 0.35 give _a -0.035 and a top at (5, 0.875); with g 30, totalTime is about
            // 0.48 s and horizontalSpeed about 20.7.
            totalTime = Mathf.Sqrt(2 * _yp / g) + Mathf.Sqrt(2 * (_yp - _ye) / g);
            horizontalSpeed = _distanceX / totalTime;
            _funcType = FunctionType.Curve;
        }
        else
        {
            InitInterpolation();
        }
    }
    
    private void CalcCurve()
    {
        // Makes the curve pass through the end point (_xe, _ye); it always passes through the
        // origin.
        _a = (_ye - b * _xe) / Mathf.Pow(_xe, 2);
    }

    private void CalcPeak()
    {
        _xp = -1.0f * (b / (2 * _a));
        _yp = _a * Mathf.Pow(_xp, 2) + b * _xp;
    }

    private float IncreaseSlopeMildly(float radian)
    {
        float ret = radian + _adjustVal;
        if (ret > Mathf.PI / 2)
            ret = Mathf.PI / 2;

        return ret;
    }

    protected override Vector3 CalcPosition()
    {
        Vector3 pos;
        pos = new Vector3();
        pos.x = 0.0f;
        if (trajectoryType == TrajectoryType.Linear)
        {
            Vector2 coordinate = LinearFunc();
            pos.z = coordinate.x;
            pos.y = coordinate.y;
        }
        else if (_funcType == FunctionType.Curve)
        {
			pos.z=horizontalSpeed*costTime;
			pos.y = CurveFunc(pos.z);
            
        }
        else
        {
            Vector2 coordinate = Interpolate();
            pos.z = coordinate.x;
            pos.y = coordinate.y;
        }

        if (isDebug)
        {
            GameObject cur = GameObject.CreatePrimitive(PrimitiveType.Sphere);
            cur.transform.position = transform.position;
            _nextDebugTime += kDebugInterval;
        }

        return pos;
    }

    protected override void OnUpdatePosition(Vector3 lastPos, Vector3 pos)
    {
        if (_highestCallBack != null && lastPos.y > pos.y)
        {
            OnHighest();
        }
    }

    protected virtual void OnHighest()
    {
        if (_highestCallBack != null)
        {
            _highestCallBack();
            _highestCallBack = null;
        }
    }

	/// <summary>
	/// 使用曲线计算在x 时的y坐标
	/// </summary>
	/// <returns>The func.</returns>
	/// <param name="x">水平偏移量.</param>
    private float CurveFunc(float x)
    {
		return _a * Mathf.Pow(x, 2) + b * x;
    }

    /// <summary>
    /// Vector2.Lerp clamps its fraction to 0..1, so the point holds at the end.
    /// </summary>
    private Vector2 Interpolate()
    {
        return Vector2.Lerp(Vector2.zero, new Vector2(_xe, _ye), costTime / totalTime);
    }

    private Vector2 LinearFunc()
    {
        return Vector2.Lerp(Vector2.zero, new Vector2(_xe, _ye), costTime * linearSpeed / _journeyLength);
    }

    /// <summary>
    /// 0 selects Parabola and 1 selects Linear. Set this before Init, which reads it to plan the
    /// path.
    /// </summary>
    public void SetTrajectoryType(int type)
    {
        trajectoryType = (TrajectoryType)type;
    }

    public Util.VoidDelegateXArgs HighestCallBack
    {
        set { _highestCallBack = value; }
    }
}
