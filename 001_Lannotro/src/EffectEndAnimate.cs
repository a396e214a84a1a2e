/*
 * Plays a one-shot end animation on its own GameObject and then calls back. StartAnimate resets
 * the clock and state and runs a first step. Update then adds Time.deltaTime to curDt, clamps it
 * to animateTime and steps again, until curDt reaches animateTime. At that point OnFinish clears
 * _isStarted and invokes the callback. Each step acts on animateType: Scale sets localScale, Alpha
 * rewrites the alpha of material and particle colors, Animate loads an animator controller once,
 * Delegates fires the UnityEvent once, and None ends at once.
 */
using UnityEngine;
using System.Collections.Generic;
 
class EffectEndAnimate : MonoBehaviour
{

	 
	public enum AnimateType
	{
		None = 1,
		Scale = 2,
		Alpha = 3,
		Animate = 4,
		Delegates = 5
	}
	
	public enum CalculateType
	{
		Linear = 1,
		Interpolate = 2,
	}
	
	
	////有什么不满足的自己个创建实例即可
	public UnityEngine.Events.UnityEvent delegates;
	[Tooltip("动画类型")]
	public AnimateType animateType = AnimateType.None;
	
	public Vector3 startScale = Vector3.one;
	public Vector3 endScale = Vector3.one;
	
	public float startAlpha = 1f;
	public float endAlpha = 1f;
	
	[Tooltip("shader的颜色值key")]
	public string colorKey = "_TintColor";
	
	/// <summary>
	/// Linear blends from the start values. Interpolate blends alpha from the last value set, so it
	/// eases toward the end value.
	/// </summary>
	[Tooltip("这个值不适用在播放动画")]
	public CalculateType calculateType = CalculateType.Linear;
	[Tooltip("动画时长")]
	public float animateTime;
	
	private Util.VoidDelegateXArgs _endCallBack;
	private float curDt = 0f;
	private bool _isStarted = false;
	private Vector3 _nowScale = Vector3.one;
	private float _nowAlpha = 1f;
	private ParticleSystem[] targetParSys;
	private List<Material> targetMats = new List<Material>();
	private Animator _animator;
	/// <summary>
	/// An empty path makes Animate mode only reset the Animator, without loading a controller.
	/// </summary>
	public string animatePath = string.Empty;

	/// <summary>
	/// Shared by the Delegates and Animate modes, so each acts once per StartAnimate.
	/// </summary>
	private bool isPlayDelegate = false;

	public void StartAnimate(Util.VoidDelegateXArgs callBack)
	{
		_endCallBack = callBack;
		curDt = 0f;
		_isStarted = true;
		_nowScale = startScale;
		_nowAlpha = startAlpha;
		isPlayDelegate = false;
		StartUpdate();
	}

	public bool IsStarted()
	{
		return _isStarted;
	}
	
	private void Update()
	{ 

		if (IsStarted())
		{
			curDt += Time.deltaTime;
			// The clamp keeps progress from passing 1. For example, with animateTime 0.5, curDt
			// 0.48 and a 0.05 s frame, curDt becomes 0.5, and this step finishes the animation.
			curDt = curDt > animateTime ? animateTime : curDt;
			StartUpdate();
		}


	}

	
	private void StartUpdate()
	{
		switch (animateType)
		{
			case AnimateType.None:
				OnFinish();
				break;

			case AnimateType.Scale:
				ScaleUpdate();
				break;
			
			case AnimateType.Alpha:
				AlphaUpdate();
				break;

			case AnimateType.Animate:
				AnimateUpdate();
				break;
				
			case AnimateType.Delegates:
				ActionDelegate();
				break;

			default:
				OnFinish();
				break;
		}
				
		// This is skipped when OnFinish has already been called in this same step.
		if (_isStarted && (curDt>= animateTime))
		{
			OnFinish();
		}
	}

	/// <summary>
	/// _isStarted is cleared before calling back, so Update stops stepping even if the callback
	/// throws.
	/// </summary>
	private void  OnFinish()
	{
		_isStarted = false;
		if (null != _endCallBack)
		{
			_endCallBack();
		}
	}


	/// <summary>
	/// The event fires once. The animation still runs until curDt reaches animateTime before it
	/// calls back.
	/// </summary>
	private void ActionDelegate()
	{
		if (!isPlayDelegate)
		{
			isPlayDelegate = true;
			delegates.Invoke();
		}
	}

	private void ScaleUpdate()
	{
		switch (calculateType)
		{
			case CalculateType.Linear:
				SetTargetScale(GetNowData(startScale, endScale));
				break;

			case CalculateType.Interpolate:
				SetTargetScale(GetNowData(_nowScale, endScale));
				break;
				
			default:
				break;
		}
	}
	
	private void  AlphaUpdate()
	{
		switch (calculateType)
		{
			case CalculateType.Linear:
				SetTargetAlpha(GetNowData(startAlpha, endAlpha));
				break;

			case CalculateType.Interpolate:
				SetTargetAlpha(GetNowData(_nowAlpha, endAlpha));
				break;
				
			default:
				break;
		}
	}

	/// <summary>
	/// The Animator is found, or added if absent, on every step. The reset and controller load
	/// happen only on the first step after StartAnimate.
	/// </summary>
	private void AnimateUpdate()
	{
		if (_animator == null)
		{
			
			_animator = gameObject.GetComponent<Animator>();
			
			if (_animator == null)
			{
				
				_animator = gameObject.AddComponent<Animator>();
				
			}
			
		}
		
		if (isPlayDelegate)
		{
			return;
		}
		isPlayDelegate = true;

		_animator.enabled = false;

		_animator.enabled = true;

		if (animatePath == string.Empty)
		{
			return;
		}
		
		// If the loaded resource is not a RuntimeAnimatorController, the cast gives null and the
		// Animator is left with no controller.
		RuntimeAnimatorController controller =
			ioo.resourceManager.SpawnRawResources(animatePath, typeof(RuntimeAnimatorController)) as
				RuntimeAnimatorController;
			
		_animator.runtimeAnimatorController = controller;

	}

	private void SetTargetScale(Vector3 scale)
	{
		_nowScale = scale;
		this.transform.localScale = scale;
	}
	
	private void SetTargetAlpha(float alpha)
	{
		_nowAlpha = alpha;
		
		// Materials are gathered on first use. An object with no mesh renderers finds none, so it
		// gathers again on every step.
		if (targetMats.Count == 0)
		{
			InitAllTarget();
		}
		
		for (int i = 0; i < targetMats.Count; i++)
		{
			if (targetMats[i].HasProperty(colorKey))
			{
				Color color = targetMats[i].GetColor(colorKey);
				color.a = alpha;
				targetMats[i].SetColor(colorKey, color);
			}
		}
		
		
		for (int i = 0; i < targetParSys.Length; i++)
		{
			ParticleSystem sys = targetParSys[i];
			
	    
			// MinMaxGradient is a struct copy, so it is edited and written back through the main
			// module for the change to take effect.
			Color color = sys.main.startColor.color;
			color.a = alpha;

			ParticleSystem.MinMaxGradient gradient = targetParSys[i].main.startColor;

			gradient.color = color;
			ParticleSystem.MainModule main = sys.main;
			main.startColor = gradient;


			// Reading Renderer.material gives this renderer its own material instance, so shared
			// materials are left untouched.
			Renderer r = sys.gameObject.GetComponent<Renderer>();
			
			if (null != r && null != r.material && r.material.HasProperty(colorKey))
			{
				color = r.material.GetColor(colorKey);
				color.a = alpha;
				r.material.SetColor(colorKey, color);
			}
			
		}
	}

	/// <summary>
	/// The share of animateTime gone; a zero animateTime counts as done.
	/// </summary>
	private float GetProgress()
	{
		return animateTime > 0f ? curDt / animateTime : 1f;
	}

	/// <summary>
	/// Reads startScale and endScale directly. It returns their linear blend at the current
	/// progress, or a Slerp between them for Interpolate. For example, scale 1 to 3 at progress
	/// 0.25 gives 1.5 on each axis in Linear.
	/// </summary>
	private Vector3 GetNowData(Vector3 start, Vector3 end)
	{
		if (calculateType == CalculateType.Linear)
		{
			return startScale + (endScale - startScale) * GetProgress();
		}
		else if (calculateType == CalculateType.Interpolate)
		{
			return Vector3.Slerp(startScale, endScale, GetProgress());
		}
		else
		{
			return end;
		}
	}
	
	/// <summary>
	/// Suppose the alpha runs from 1 to 0. With Linear at progress 0.5 it gives 0.5. With
	/// Interpolate, AlphaUpdate passes _nowAlpha as the start, so progress 0.5 takes 1 to 0.5 and
	/// then progress 0.6 takes 0.5 to 0.2.
	/// </summary>
	private float GetNowData(float start, float end)
	{
		if (calculateType == CalculateType.Linear)
		{
			return start + (end - start) * GetProgress();
		}
		else if (calculateType == CalculateType.Interpolate)
		{
			return Mathf.Lerp(start, end, GetProgress());
		}
		else
		{
			return end;
		}
	}
	
	
	/// <summary>
	/// Collects the materials of every MeshRenderer and SkinnedMeshRenderer on this object and its
	/// children. Particle systems are looked up only once.
	/// </summary>
	private void InitAllTarget()
	{
		targetMats.Clear();
		
		MeshRenderer[] dataM = gameObject.GetComponentsInChildren<MeshRenderer>();
		SkinnedMeshRenderer[] dataS = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();

		for (int i = 0; i < dataM.Length; i++)
		{
			InsertMaterials(dataM[i].materials);
		}

		for (int i = 0; i < dataS.Length; i++)
		{
			InsertMaterials(dataS[i].materials);
		}

		if (null == targetParSys)
		{
			targetParSys = gameObject.GetComponentsInChildren<ParticleSystem>();
		}
	}

	private void InsertMaterials(Material[] mats)
	{
		for (int i = 0; i < mats.Length; i++)
		{
			targetMats.Add(mats[i]);
		}
	}
	

}
