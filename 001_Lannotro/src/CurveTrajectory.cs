/*
 * Moves along z at horizontalSpeed times costTime, with y a sine of z whose amplitude is swing and
 * whose period is wave.
 */
using UnityEngine;

public class CurveTrajectory : Trajectory 
{
	public float swing;
	public float wave = 1.0f;

	public override void Start()
	{
		base.Start();
	}

	protected override Vector3 CalcPosition()
	{
		Vector3 pos;
		pos = new Vector3();

		pos.x = 0.0f;
        pos.z = horizontalSpeed * costTime;

		pos.y = swing * Mathf.Sin(2 * Mathf.PI / wave * pos.z );

		return pos;
	}
}
