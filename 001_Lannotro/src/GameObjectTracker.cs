/*
 * Keeps an assigned GameObject reference and a path string, dropping the reference on destroy.
 */
using UnityEngine;

public class GameObjectTracker : MonoBehaviour {

    public Object refAsset;
    public string path = string.Empty;
	
    public void OnDestroy()
    {
        refAsset = null;
    }

    public void AddReferenceAsset(GameObject asset)
    {
        refAsset = asset;
    }
}
