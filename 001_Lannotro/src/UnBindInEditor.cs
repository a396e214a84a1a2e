/*
 * Declares an empty abstract MonoBehaviour and a component holding guide object and key arrays.
 */
using UnityEngine;

public abstract class UnBindInEditor : MonoBehaviour
{
	
}

public class UiHelper:MonoBehaviour{
	public GameObject[] _guideGoList = null;
	public string[] _guideGoKeyList = null;
}
