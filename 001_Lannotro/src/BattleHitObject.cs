/*
 * Plays a four-phase squash-and-stretch on this object's local scale. PlayP resets the scale to
 * one and stores four phase durations and three target scales, with z always equal to x. Update
 * then advances a step counter: each frame it moves the scale toward the current target (first,
 * second, then third target, then back to one) and jumps ahead once that phase's time runs out.
 * After the last phase the scale returns to one, and Update does nothing until PlayP is called
 * again.
 */
using UnityEngine;

public class BattleHitObject : MonoBehaviour
{
	/// <summary>
	/// Cached in Awake, and both PlayP and Update use it, so PlayP relies on Awake having already
	/// run.
	/// </summary>
	private Transform mTran;

	/// <summary>
	/// Current phase: 0 to 3 animate, and any other value restores scale one and switches the
	/// animation off.
	/// </summary>
	private int mStep;

	private bool mEnable;

	private Vector3 mScale;

	/// <summary>
	/// The four durations are counted down by Time.deltaTime as the phases run, so a replay needs
	/// PlayP again to refill them.
	/// </summary>
	private float mTouthTime1;

	private float mTouchTime2;

	private float mTouchTime3;

	private float mTouchTime4;

	private Vector3 mScale1;

	private Vector3 mScale2;

	private Vector3 mScale3;

	private void Awake()
	{
		this.mTran = base.transform;
	}

	/// <summary>
	/// The clamps in Update assume m1x &gt;= 1 &gt;= m1y, m2x &lt;= m1x, m2y &gt;= m1y, m2x &lt;=
	/// m3x, m3y &lt;= m2y and m3x &gt;= 1 &gt;= m3y; the values Play passes meet all of these.
	/// </summary>
	public void PlayP(float m1, float m2, float m3, float m4, float m1x, float m1y, float m2x, float m2y, float m3x, float m3y)
	{
		this.mEnable = true;
		this.mStep = 0;
		this.mScale = Vector3.one;
		this.mTran.localScale = Vector3.one;
		this.mTouthTime1 = m1;
		this.mTouchTime2 = m2;
		this.mTouchTime3 = m3;
		this.mTouchTime4 = m4;
		this.mScale1 = new Vector3(m1x, m1y, m1x);
		this.mScale2 = new Vector3(m2x, m2y, m2x);
		this.mScale3 = new Vector3(m3x, m3y, m3x);
	}

	public void Play()
	{
		// Stretches to 1.2 wide by 0.5 tall over 0.1 s, then to 0.8 by 1.2 over 0.166 s, then to
		// 1.1 by 0.9 over 0.333 s, then back to one over 0.4 s; each duration belongs to its own
		// phase.
		this.PlayP(0.1f, 0.16600001f, 0.333f, 0.4f, 1.2f, 0.5f, 0.8f, 1.2f, 1.1f, 0.9f);
	}

	private void Update()
	{
		if (!this.mEnable)
		{
			return;
		}
		switch (this.mStep)
		{
		case 0:
			// When this frame would overrun the phase, the scale jumps straight to the target and
			// the next phase starts.
			if (this.mTouthTime1 - Time.deltaTime < 0f)
			{
				this.mTran.localScale = this.mScale1;
				this.mStep = 1;
			}
			else
			{
				this.mTouthTime1 -= Time.deltaTime;
				// Fraction of the remaining distance to cover this frame: deltaTime over the time
				// left after this frame. With 0.1 s left and a 0.02 s frame, 0.08 s remain and the
				// fraction is 0.25; from scale one, x grows by 0.25 * 0.2 = 0.05 to 1.05, and y
				// shrinks by 0.25 * 0.5 = 0.125 to 0.875.
				float num = Time.deltaTime / this.mTouthTime1;
				float num2 = num * (this.mScale1.x - this.mScale.x);
				float num3 = num * (this.mScale.y - this.mScale1.y);
				float num4 = num * (this.mScale1.z - this.mScale.z);
				this.mScale.x = this.mScale.x + num2;
				this.mScale.y = this.mScale.y - num3;
				this.mScale.z = this.mScale.z + num4;
				// Keeps the scale between one and the target so a large step cannot overshoot; if
				// clamping lands exactly on the target, the phase ends early.
				this.mScale.x = Mathf.Clamp(this.mScale.x, 1f, this.mScale1.x);
				this.mScale.y = Mathf.Clamp(this.mScale.y, this.mScale1.y, 1f);
				this.mScale.z = Mathf.Clamp(this.mScale.z, 1f, this.mScale1.z);
				if (this.mScale.x == this.mScale1.x && this.mScale.y == this.mScale1.y && this.mScale.z == this.mScale1.z)
				{
					this.mStep = 1;
				}
				this.mTran.localScale = this.mScale;
			}
			break;
		case 1:
			if (this.mTouchTime2 - Time.deltaTime < 0f)
			{
				this.mTran.localScale = this.mScale2;
				this.mStep = 2;
			}
			else
			{
				this.mTouchTime2 -= Time.deltaTime;
				float num5 = Time.deltaTime / this.mTouchTime2;
				// Unlike phase 0, this step is scaled by the full span between the first and
				// second targets, not by the distance still left.
				float num6 = num5 * (this.mScale1.x - this.mScale2.x);
				float num7 = num5 * (this.mScale2.y - this.mScale1.y);
				float num8 = num5 * (this.mScale1.z - this.mScale2.z);
				this.mScale.x = this.mScale.x - num6;
				this.mScale.y = this.mScale.y + num7;
				this.mScale.z = this.mScale.z - num8;
				this.mScale.x = Mathf.Clamp(this.mScale.x, this.mScale2.x, this.mScale1.x);
				this.mScale.y = Mathf.Clamp(this.mScale.y, this.mScale1.y, this.mScale2.y);
				this.mScale.z = Mathf.Clamp(this.mScale.z, this.mScale2.z, this.mScale1.z);
				if (this.mScale.x == this.mScale2.x && this.mScale.y == this.mScale2.y && this.mScale.z == this.mScale2.z)
				{
					this.mStep = 2;
				}
				this.mTran.localScale = this.mScale;
			}
			break;
		case 2:
			if (this.mTouchTime3 - Time.deltaTime < 0f)
			{
				this.mTran.localScale = this.mScale3;
				this.mStep = 3;
			}
			else
			{
				this.mTouchTime3 -= Time.deltaTime;
				float num9 = Time.deltaTime / this.mTouchTime3;
				float num10 = num9 * (this.mScale3.x - this.mScale2.x);
				float num11 = num9 * (this.mScale2.y - this.mScale3.y);
				float num12 = num9 * (this.mScale3.z - this.mScale2.z);
				this.mScale.x = this.mScale.x + num10;
				this.mScale.y = this.mScale.y - num11;
				this.mScale.z = this.mScale.z + num12;
				this.mScale.x = Mathf.Clamp(this.mScale.x, this.mScale2.x, this.mScale3.x);
				this.mScale.y = Mathf.Clamp(this.mScale.y, this.mScale3.y, this.mScale2.y);
				this.mScale.z = Mathf.Clamp(this.mScale.z, this.mScale2.z, this.mScale3.z);
				if (this.mScale.x == this.mScale3.x && this.mScale.y == this.mScale3.y && this.mScale.z == this.mScale3.z)
				{
					this.mStep = 3;
				}
				this.mTran.localScale = this.mScale;
				// Covers the case where the subtraction left exactly zero time: the scale is set
				// to the third target and the last phase begins.
				if (this.mTouchTime3 <= 0f)
				{
					this.mTran.localScale = this.mScale3;
					this.mStep = 3;
				}
			}
			break;
		case 3:
			if (this.mTouchTime4 - Time.deltaTime < 0f)
			{
				// When the last phase runs out of time, the scale is not set here; on the next
				// frame the default case sets it to one.
				this.mStep = 4;
			}
			else
			{
				this.mTouchTime4 -= Time.deltaTime;
				float num13 = Time.deltaTime / this.mTouchTime4;
				float num14 = num13 * (this.mScale3.x - 1f);
				float num15 = num13 * (1f - this.mScale3.y);
				float num16 = num13 * (this.mScale3.z - 1f);
				this.mScale.x = this.mScale.x - num14;
				this.mScale.y = this.mScale.y + num15;
				this.mScale.z = this.mScale.z - num16;
				this.mScale.x = Mathf.Clamp(this.mScale.x, 1f, this.mScale3.x);
				this.mScale.y = Mathf.Clamp(this.mScale.y, this.mScale3.y, 1f);
				this.mScale.z = Mathf.Clamp(this.mScale.z, 1f, this.mScale3.z);
				if (this.mScale.x == 1f && this.mScale.y == 1f && this.mScale.z == 1f)
				{
					this.mStep = 4;
				}
				this.mTran.localScale = this.mScale;
			}
			break;
		// Step 4 ends the animation: the scale goes back to one, and Update idles until the next
		// PlayP.
		default:
			this.mEnable = false;
			this.mTran.localScale = Vector3.one;
			break;
		}
	}
}
