/*
 * Plays a selection effect on an object: a squash-and-stretch of local scale, and an endless pulse
 * of the colour on its child renderers. Update steps a state machine in mStep. Stages 0 to 3 each
 * ease the scale toward a target over a fixed time, and any other value runs the colour pulse.
 * mStep starts at 4, so a fresh component goes straight to the pulse. Renderers that
 * Util.IsNodeBottomQuad marks are never recoloured, and OnDisable puts back white and unit scale.
 */
using UnityEngine;

public class SelectObject : MonoBehaviour
{
    public float colorSpeed = 0.5f;

    private Transform mTran;
    private GameObject mObj;

	/// <summary>
	/// 0 to 3 are scale stages; any other value runs the colour pulse.
	/// </summary>
	private int mStep = 4;

	/// <summary>
	/// Length of one half of the colour pulse, in pulse time.
	/// </summary>
	private float mDelta = 0.8f;

	/// <summary>
	/// Time left in the current pulse half; it counts down by deltaTime times colorSpeed.
	/// </summary>
	private float mTime = 0.8f;

	/// <summary>
	/// Scale eased by stages 0 to 3, starting from unit scale.
	/// </summary>
	private Vector3 mScale = Vector3.one;

	private bool mIsDark = true;

    /// <summary>
    /// White minus this is (0.5, 0.5, 0.5, 1), Unity's grey, so the pulse swings between white and
    /// grey with alpha kept at 1.
    /// </summary>
    private Color mColor_diff = new Color(0.5f, 0.5f, 0.5f, 0f);


    /// <summary>
    /// Time left in each scale stage; it is consumed in place, so each stage plays once per
    /// component.
    /// </summary>
    float mTouthTime1 = 0.1f;
    float mTouchTime2 = 0.166f;
    float mTouchTime3 = 0.333f;
    float mTouchTime4 = 0.4f;

    /// <summary>
    /// Targets of stages 0, 1 and 2; stage 3 returns to unit scale.
    /// </summary>
    Vector3 mScale1 = new Vector3(1.2f, 0.5f, 1.2f);
    Vector3 mScale2 = new Vector3(0.8f, 1.2f, 0.8f);
    Vector3 mScale3 = new Vector3(1.1f, 0.9f, 1.1f);

	private bool mEnable;
	private Renderer[] mRenderer;
	private Material[] mOriginMaterials;

    private void Awake()
    {
        mTran = transform;
        mObj = gameObject;
    }

	void Start () 
	{
		mRenderer = mObj.GetComponentsInChildren<Renderer>();
		if (mRenderer != null) {
			mEnable = true;
		} else {
			mEnable = false;
		}
	}
	

	void Update () 
	{
		if(!mEnable)
		{
			return;
		}

        switch (mStep)
        {
            case 0://缩小
                // If this frame would use up the rest of the stage time, the scale snaps to the
                // target and the next stage begins.
                if (mTouthTime1 - Time.deltaTime < 0)
                {
                    mTran.localScale = mScale1;

                    mStep = 1;
                }
                else
                {
                    mTouthTime1 -= Time.deltaTime;

                    // rate is this frame's share of the time left after it. For example, 0.1 s
                    // left and a 0.02 s frame leave 0.08 s, so rate is 0.25 and the scale covers a
                    // quarter of its remaining distance to mScale1.
                    float rate = Time.deltaTime / mTouthTime1;
                    float diff_x = rate * (mScale1.x - mScale.x);
                    float diff_y = rate * (mScale.y - mScale1.y);
                    float diff_z = rate * (mScale1.z - mScale.z);

                    mScale.x += diff_x;
                    mScale.y -= diff_y;
                    mScale.z += diff_z;

                    // The clamps keep each axis between the start and the target, so a large rate
                    // cannot overshoot.
                    mScale.x = Mathf.Clamp(mScale.x, 1, mScale1.x);
                    mScale.y = Mathf.Clamp(mScale.y, mScale1.y, 1);
                    mScale.z = Mathf.Clamp(mScale.z, 1, mScale1.z);

                    if (mScale.x == mScale1.x && mScale.y == mScale1.y && mScale.z == mScale1.z)
                    {
                        mStep = 1;
                    }

                    mTran.localScale = mScale;
                }
                break;
            case 1://放大
                if (mTouchTime2 - Time.deltaTime < 0)
                {
                    mTran.localScale = mScale2;

                    mStep = 2;
                }
                else
                {
                    mTouchTime2 -= Time.deltaTime;

                    // Unlike stage 0, this step is a share of the whole span between mScale1 and
                    // mScale2, not of the distance left; the clamps stop the overshoot.
                    float rate = Time.deltaTime / mTouchTime2;
                    float diff_x = rate * (mScale1.x - mScale2.x);
                    float diff_y = rate * (mScale2.y - mScale1.y);
                    float diff_z = rate * (mScale1.z - mScale2.z);

                    mScale.x -= diff_x;
                    mScale.y += diff_y;
                    mScale.z -= diff_z;

                    mScale.x = Mathf.Clamp(mScale.x, mScale2.x, mScale1.x);
                    mScale.y = Mathf.Clamp(mScale.y, mScale1.y, mScale2.y);
                    mScale.z = Mathf.Clamp(mScale.z, mScale2.z, mScale1.z);

                    if (mScale.x == mScale2.x && mScale.y == mScale2.y && mScale.z == mScale2.z)
                    {
                        mStep = 2;
                    }

                    mTran.localScale = mScale;
                }
                break;
            case 2://挤压回弹
                if (mTouchTime3 - Time.deltaTime < 0)
                {
                    mTran.localScale = mScale3;

                    mStep = 3;
                }
                else
                {
                    mTouchTime3 -= Time.deltaTime;

                    float rate = Time.deltaTime / mTouchTime3;
                    float diff_x = rate * (mScale3.x - mScale2.x);
                    float diff_y = rate * (mScale2.y - mScale3.y);
                    float diff_z = rate * (mScale3.z - mScale2.z);

                    mScale.x += diff_x;
                    mScale.y -= diff_y;
                    mScale.z += diff_z;

                    mScale.x = Mathf.Clamp(mScale.x, mScale2.x, mScale3.x);
                    mScale.y = Mathf.Clamp(mScale.y, mScale3.y, mScale2.y);
                    mScale.z = Mathf.Clamp(mScale.z, mScale2.z, mScale3.z);

                    if (mScale.x == mScale3.x && mScale.y == mScale3.y && mScale.z == mScale3.z)
                    {
                        mStep = 3;
                    }

                    mTran.localScale = mScale;
                }
                break;
            case 3://回到原始大小
                if (mTouchTime4 - Time.deltaTime < 0)
                {
                    mTran.localScale = Vector3.one;

                    mStep = 4;
                }
                else
                {
                    mTouchTime4 -= Time.deltaTime;

                    float rate = Time.deltaTime / mTouchTime4;
                    float diff_x = rate * (mScale3.x - 1);
                    float diff_y = rate * (1 - mScale3.y);
                    float diff_z = rate * (mScale3.z - 1);

                    mScale.x -= diff_x;
                    mScale.y += diff_y;
                    mScale.z -= diff_z;

                    mScale.x = Mathf.Clamp(mScale.x, 1, mScale3.x);
                    mScale.y = Mathf.Clamp(mScale.y, mScale3.y, 1);
                    mScale.z = Mathf.Clamp(mScale.z, 1, mScale3.z);

                    if (mScale.x == 1 && mScale.y == 1 && mScale.z == 1)
                    {
                        mStep = 4;
                    }

                    mTran.localScale = mScale;
                }
                break;
            default:
                // When the countdown runs out, the direction flips and mDelta is added back,
                // keeping any overshoot.
                if (mTime <= 0)
                {
                    if (mIsDark)
                    {
                        mIsDark = false;
                    }
                    else
                    {
                        mIsDark = true;
                    }
                    mTime += mDelta;
                }
                else
                {
                    mTime -= Time.deltaTime * colorSpeed;
                    // rate grows from 0 to 1 over one half. For example, mTime 0.2 with mDelta 0.8
                    // gives 0.75, so the dark half is then at white minus three quarters of the
                    // swing.
                    float rate = 1f - mTime / mDelta;
                    if (mIsDark)
                    {
                        Color setColor = Color.white - rate * mColor_diff;
                        SetColor(setColor);
                    }
                    else
                    {
                        Color setColor = Color.grey + rate * mColor_diff;
                        SetColor(setColor);
                    }

                }
                break;
        }
	}

    /// <summary>
    /// Setting colours through renderer.material gives each renderer its own material instance in
    /// Unity, leaving the shared material unchanged.
    /// </summary>
    void SetColor(Color col)
    {
        for (int i = 0; i < mRenderer.Length; i++ )
        {
            Renderer renderer = mRenderer[i];
            if (renderer != null)
            {
                if (IsBottomQuadMat(renderer))
                {
                    continue;
                }
                renderer.material.SetColor("_Color", col);
            }
        }
    }

    /// <summary>
    /// 是否是底座模型
    /// </summary>
    /// <param name="renderer"></param>
    /// <returns></returns>
    bool IsBottomQuadMat(Renderer renderer)
    {
        return Util.IsNodeBottomQuad(renderer.transform);
    }

    /// <summary>
    /// Gives each renderer that is not a bottom quad an instance of the select material that keeps
    /// its original texture, and stores the originals by index; bottom quads leave null slots.
    /// </summary>
    void Init()
	{
        var selectObjMat = ioo.resourceManager.SpawnRawResources("Assets/Common/Materials/SelectObject.mat", typeof(Material)) as Material;  
		mOriginMaterials = new Material[mRenderer.Length];
		for (int i = 0; i < mRenderer.Length; i++) {
			Renderer renderer = mRenderer [i];
			if (renderer != null) {
                if (IsBottomQuadMat(renderer))
                {
                    continue;
                }
				mOriginMaterials [i] = renderer.sharedMaterial;
				renderer.material = selectObjMat;	
                renderer.material.mainTexture = mOriginMaterials[i].mainTexture;
			}
		}
	}

	void OnDisable()
	{
	    // Returns early when Start has not run, since mRenderer is filled there.
	    if (mRenderer == null)
	    {
	        return;
	    }
		SetColor (Color.white);
		mTran.localScale = Vector3.one;
	}
}
