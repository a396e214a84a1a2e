/*
 * Tags a scene object with a string name and finds the first object tagged "guide" whose GuideInfo
 * name matches a requested one. It logs a warning and returns null when nothing matches.
 */
using UnityEngine;

public class GuideInfo : MonoBehaviour
{

	public string GuideName = "guidename";

	public string GetGuideName()
	{
		return GuideName;
	}

	static public GameObject GetGuideGameObject(string name)
	{
		GameObject[] list = GameObject.FindGameObjectsWithTag("guide");
		for (int i = 0; i < list.Length; ++i )
		{
			GameObject go = list[i];
			GuideInfo script = go.GetComponent<GuideInfo>();
			// An object that has the tag but lacks this component is logged and skipped.
			if(script == null)
			{
				Debugger.LogWarning("加了guide tag，没有加脚步 " + go.name);
			}
			if(script != null && script.GetGuideName().Equals(name))
			{
				return go;
			}
		}


		Debugger.LogWarning("当前没有找到GameObject name="+name);
		return null;
	}
}
