/*
 * One transition step: source camera, target camera and length in seconds.
 */
using UnityEngine;

public class CameraConData {
	public Camera fromCamera;
	public Camera toCamera;
	public float duation = 1;
}
