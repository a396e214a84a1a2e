/*
 * Destroys its game object once more than _destroyTime seconds have passed since Start.
 */
using UnityEngine;

public class AutoDestroy : MonoBehaviour {

	private float _startTime;

	public float _destroyTime = 1.0f;

	void Start()
	{
		_startTime =Time.time;
	}

	// Update is called once per frame
	void Update () {
		// The check runs every frame, so destruction happens on the first frame after the limit
		// passes.
		if(Time.time - _startTime > _destroyTime)
		{
			DestorySelf();
		}
	}

	void DestorySelf()
	{
		Destroy(gameObject);
	}
}
