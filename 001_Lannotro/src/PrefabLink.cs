/*
 * Spawns a copy of each prefab in prefabs on Awake, in array order, as a child of this object.
 */
using UnityEngine;

public class PrefabLink : MonoBehaviour {

	public GameObject[] prefabs;

	public PrefabLink() {
	}
	
	private void Awake() {
		for (int i = 0, imax = prefabs.Length; i < imax; ++i) {
			GameObject prefab = prefabs[i];
			InstantiatePrefab(prefab);
		}
	}

	private GameObject InstantiatePrefab(GameObject prefab) {
		GameObject go = GameObject.Instantiate(prefab) as GameObject;
		
		// Keep the prefab's own transform values as local values under this object.
		Vector3 position = go.transform.position;
		Quaternion rotation = go.transform.rotation;
		Vector3 scale = go.transform.localScale;

		// Setting parent keeps world values, so the saved values are then reapplied as local ones.
		go.transform.parent = this.transform;
		go.transform.localPosition = position;
		go.transform.localRotation = rotation;
		go.transform.localScale = scale;

		return go;
	}

}
