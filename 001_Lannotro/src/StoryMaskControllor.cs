/*
 * Animates the _DissolutionPower value of an Image's material between -0.1 and 1 over a set time.
 * Play sets the start value, shows the object and arms the timer. Update moves the value linearly;
 * once the time has passed, it writes the end value, hides the object when going down, and calls
 * the callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoryMaskControllor : MonoBehaviour {

	[SerializeField]
	private Image _img=null;
	private bool _isFinish = true;
	
	private const float _maxV = 1.0f;
	private const float _minV = -0.1f;
	private const float _total = 1.1f;
	
	private Material _mat;
	private bool _isPositiveDir;
	private float _countTime;
	private float _maxTime;
	
	
	private Util.VoidDelegateXArgs finishCallback;
	public StoryMaskControllor()
	{
		
	}
	
	// Use this for initialization
	void Awake()
	{
		_mat = _img.material;

		SetAlpha(_minV);
		
		Debug.Assert(_mat);		
	}
	


	void Update()
	{
		if (_isFinish || _mat == null) return;
		_countTime += Time.deltaTime;
		
		
		
		// _total spans _minV to _maxV. For example, going upward over 2 s, after 1 s t is 0.55 and
		// the value is 0.45.
		float time = _countTime / _maxTime;
		float t = time * _total;
		
		float _outV = 0;
		
		if(_countTime>_maxTime)
		{
            Debug.Log(_countTime+":"+_maxTime);
			if(_isPositiveDir)
				_outV=1.0f;
			else
				_outV=_minV;
			
			
			_isFinish = true;
			// Only the upward direction leaves the object visible.
			gameObject.SetActive(_isPositiveDir);
            if (finishCallback != null)
            {
                finishCallback();
            }
		}
		else if(_isPositiveDir)
		{
			_outV=_minV+t;
		}
		else
		{
            _outV = 1.0f - t;
		}
		SetAlpha(_outV);
		
	}
	
	private void SetAlpha(float alpha)
	{
		if (_mat == null || !_mat.HasProperty("_DissolutionPower")) return;
		
		_mat.SetFloat("_DissolutionPower", alpha);
	}
	
	public void Play(bool isPos,float time, Util.VoidDelegateXArgs callback)
	{
		if(isPos)
			SetAlpha(_minV);
		else
			SetAlpha(_maxV);
		
		gameObject.SetActive(true);
		
		
		_isPositiveDir = isPos;
		_countTime=0;
		_maxTime=time;
        Debug.Log(_maxTime + ":" + (callback==null));
		
		_isFinish = false;
        finishCallback = callback;
	}
}
