using UnityEngine;

/// <summary>
/// Scales the object's transform depending on the game camera's distance to the object.
/// Good for GUI elements in 3D such as name labels, progress bars, and interaction icons so
/// that they remain of equal size on large and small screen aspects.
/// </summary>

public class ScaleByCamera : MonoBehaviour
{
	/// <summary>
	/// Camera used to calculate the distance factor.  If none is specified, Camera.main will be used.
	/// </summary>

	Camera mGameCamera;

	/// <summary>
	/// The distance at which the object is scaled to 100%, with values larger than that being scaled down.
	/// </summary>

	public float mDist = 18f;

	void Start ()
	{
		if (mGameCamera == null){
			mGameCamera = Camera.main;
		}
	}

	void Update ()
	{
		// With no camera found in Start, the scale is left as it is.
		if (mGameCamera == null) return;

		// Scale grows linearly with camera distance: 1x at mDist, 2x at 36 units when mDist is 18,
		// so the on-screen size stays constant.
		float dist = Vector3.Distance(transform.position, mGameCamera.transform.position) / mDist;
		transform.localScale = Vector3.one * dist;
	}
}
