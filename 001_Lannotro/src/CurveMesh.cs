/*
 * Every frame, in edit mode as well, samples a cubic Bézier arc between the startPos and endPos
 * transforms and hands the points to the LineRenderer. The two inner control points sit at the
 * startControl and endControl fractions of the straight line, both lifted by a height that grows
 * with the distance between the ends. The end width also grows with distance, and the line is
 * hidden when the ends are closer than 0.1. Start must run first, since it creates the Bezier and
 * the point list that Update fills.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
[ExecuteInEditMode] 
public class CurveMesh : MonoBehaviour
{
    public Transform startPos;
    public Transform endPos;
    [Range(0, 1)]
    public float startControl = 0.2f;
    [Range(0, 1)]
    public float endControl = 0.8f;

    public float maxHeight = 10f;
    public float maxWidth = 1f;
    public Vector2 limitHeightByDistance = new Vector2(1, 10);
    public Vector2 limitWidthByDistance = new Vector2(0, 1);
    [Range(30, 100)]
    public int resolution = 50;

    private LineRenderer _lineRender;
    private List<Vector3> _pointList;
    private Bezier _bezier;

    void Start()
	{
		_lineRender = GetComponent<LineRenderer>();
        if (_lineRender == null) {  
            _lineRender = gameObject.AddComponent<LineRenderer>();  
        }  
		InitSettings();

        _bezier = new Bezier();
        _pointList = new List<Vector3>();
	}

	void InitSettings()
	{  
		transform.eulerAngles = Vector3.right*90;
		if(_lineRender == null)
			return;

		if(_lineRender.sharedMaterial == null)
		{
			Shader mShader = Shader.Find("Lannotro/Effect/Order-Independent Transparent");
			if(mShader == null)
			{
				Debug.LogError("该模型缺少材质球，请自行添加",gameObject);
			}
			else
			{
				Material mMat = new Material(mShader);
				_lineRender.sharedMaterial = mMat;
			}
		}

		// Width runs from 0.3 at the start to 1 at the end, scaled by widthMultiplier.
		_lineRender.widthCurve = new AnimationCurve(new Keyframe[]{new Keyframe(0,0.3f),new Keyframe(1,1)});
		_lineRender.widthMultiplier = maxWidth;
		_lineRender.alignment = LineAlignment.View;
        _lineRender.useWorldSpace = true;

        _lineRender.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        _lineRender.receiveShadows = false;
    }


    void Update()
	{  
		transform.eulerAngles = Vector3.right*90;

		if(_lineRender == null || startPos == null || endPos == null )
			return;

        Vector3 start = startPos.position;
        Vector3 end = endPos.position;
		float height = LimitHeightByDistance(start, end);
        // For example, start (0,0,0), end (10,0,0), startControl 0.2 and height 5 give p0 =
        // (2,5,0).
        Vector3 p0 = Vector3.Lerp(start, end, startControl) + Vector3.up * height;
        Vector3 p1 = Vector3.Lerp(start, end, endControl) + Vector3.up * height;

		float endWidth = LimitEndWidthByDistance(start, end);
		_lineRender.endWidth = endWidth;


		_bezier.SetBezier(start, p0, p1, end);
		_pointList.Clear();
        Vector3 temp;
		// The <= yields resolution + 1 points, so t reaches exactly 0 and 1 and the line ends on
		// the two transforms.
		for (int i = 0; i <= resolution; i++)
		{
			temp = _bezier.GetPointAtTime(i / (float)resolution);
			_pointList.Add(temp);
        }

        _lineRender.positionCount = _pointList.Count;
        _lineRender.SetPositions(_pointList.ToArray());
    }

	//用线条1的距离求出受距离影响的高度
	float LimitHeightByDistance(Vector3 start,Vector3 end)
	{
		float distance = Vector3.Distance(start,end);
		// InverseLerp clamps to 0..1: with (1, 10), distance 5.5 gives 0.5 and so half of
		// maxHeight; below 1 the arc is flat, and beyond 10 it stays at maxHeight.
		float percent = Mathf.InverseLerp(limitHeightByDistance.x,limitHeightByDistance.y,distance);
		return Mathf.Lerp(0,maxHeight,percent);
	}

	float LimitEndWidthByDistance(Vector3 start, Vector3 end)
	{
		float distance = Vector3.Distance(start,end);
		if(Mathf.Abs(distance) < 0.1f)
		{
			// A zero multiplier collapses the whole width, so the line vanishes when the ends
			// almost meet.
			_lineRender.widthMultiplier = 0;
		}
		else
		{
			_lineRender.widthMultiplier = maxWidth;
		}
		float percent = Mathf.InverseLerp(limitWidthByDistance.x,limitWidthByDistance.y,distance);
		return Mathf.Lerp(_lineRender.startWidth,maxWidth,percent);
	}
	
}
