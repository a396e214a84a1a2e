/*
 * Waits for the sibling ResourceManager to finish initializing, then spawns one fixed effect
 * prefab by its asset path.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AssetTest : MonoBehaviour
{
	private ResourceManager resourcesManager;

	private void Awake()
	{
		this.resourcesManager = base.GetComponent<ResourceManager>();
	}

	private IEnumerator Start()
	{
		// Waiting on the nested coroutine keeps StartTest from running until Initialize has
		// finished.
		yield return base.StartCoroutine(this.resourcesManager.Initialize());
		this.StartTest();
		yield break;
	}

	private void Update()
	{
	}

	public void StartTest()
	{
		string text = "Assets/Effects/E_UI/e_common015/e_common015_01_hit.prefab";
		this.resourcesManager.SpawnGameObject(text);
	}
}
