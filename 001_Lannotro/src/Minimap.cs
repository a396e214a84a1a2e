/*
 * Minimap image that sets explored and unexplored colors on its material every frame and turns
 * pointer input into Lua callbacks. A pointer-down position is converted to the rect's local space
 * and mapped into a 60-unit world square centered on the origin. It is reported only when that
 * world point projects onto the screen. A drag reports local positions only while the pointer is
 * over this object, and pointer-up reports the raw screen position.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Minimap : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
	public delegate void VoidDelegate(Vector2 vec2);

	private RawImage mImage;
	private Material mMat;

	private Camera mUiCamera;
	private Camera mMainCamera;

	public Minimap.VoidDelegate OnDownLua;
	public Minimap.VoidDelegate OnDragLua;
	public Minimap.VoidDelegate OnUpLua;

	//宽高一点会使不能盖住全部小地图
	private float mWidth = 238f;
	private float mHeight = 236f;


	// 地图未勘探的颜色
	public Color unexploredColor = new Color(0.05f, 0.05f, 0.05f, 1.0f);
	// 地图已勘探的颜色
	public Color exploredColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);

	// Use this for initialization
	void Start()
	{
		mImage = gameObject.GetComponent<RawImage>();
		mMat = mImage.material;

		// Start needs an object tagged UICamera and a main camera; the RawImage's material is the
		// one recolored in Update.
		mUiCamera = GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>();
		mMainCamera = Camera.main;
	}

	// Update is called once per frame
	void Update()
	{
		// Without a material, no colors are set.
		if (mMat == null)
		{
			return;
		}

		mMat.SetColor("_Unexplored", unexploredColor);
		mMat.SetColor("_Explored", exploredColor);
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		Vector2 localPos;
		RectTransformUtility.ScreenPointToLocalPointInRectangle(transform as RectTransform, eventData.position, mUiCamera, out localPos);

        Rect rect = new Rect(0, 0, Screen.width, Screen.height);
        // For example, a local x of 119 gives 119/238*60-30 = 0, and a local x of 0 gives -30.
        float x = (localPos.x / mWidth) * 60 - 30;
        float z = (localPos.y / mHeight) * 60 - 30;
        Vector3 target = mMainCamera.WorldToScreenPoint(new Vector3(x, 0,z));
        // Rect.Contains with a Vector3 checks only x and y.
        if (rect.Contains(target))
        {
            if (OnDownLua != null)
            {
                // Reports the local position, not the world point.
                OnDownLua(localPos);
            }
        }		
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		if (OnUpLua != null)
		{
			// Pointer-up sends the screen position rather than a local one.
			OnUpLua(eventData.position);
		}
	}

	public void OnDrag(PointerEventData data)
	{
		if(data.pointerEnter != null && data.pointerEnter == gameObject)
		{
			Vector2 localPos;
			RectTransformUtility.ScreenPointToLocalPointInRectangle(transform as RectTransform, data.position, mUiCamera, out localPos);
			
			if (OnDragLua != null)
			{
				OnDragLua(localPos);
			}
		}
	}

	/// <summary>
	/// Each setter replaces any earlier handler for its event.
	/// </summary>
	public void SetOnDragFunction(LuaInterface.LuaFunction func)
	{
		OnDragLua = delegate(Vector2 vec2)
		{
			func.Call(vec2);
		};
	}

	public void SetOnDownFunction(LuaInterface.LuaFunction func)
	{
		OnDownLua = delegate(Vector2 vec2)
		{
			func.Call(vec2);
		};
	}

	public void SetOnUpFunction(LuaInterface.LuaFunction func)
	{
		OnUpLua = delegate(Vector2 vec2)
		{
			func.Call(vec2);
		};
	}
}
