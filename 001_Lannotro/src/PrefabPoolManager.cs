/*
 * Spawns active copies of prefab assets and keeps one inactive, persistent copy per asset under
 * this object, along with its last spawn time. Each Spawn also runs an expiry pass. At most once
 * per check interval, that pass destroys the kept copies of assets not spawned within the maximum
 * cache time. Reset and OnDestroy destroy all kept copies.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;

public class PrefabPoolManager : MonoBehaviour
{
	private Dictionary<GameObject, GameObject> _assetGoPool = new Dictionary<GameObject, GameObject>();

	private Dictionary<GameObject, float> _assetLastUseTime = new Dictionary<GameObject, float>();

	private List<GameObject> _delKeys = new List<GameObject>();

	private const float CHECK_INTERVAL = 360f;

	private const float MAX_CACHE_TIME = 360f;

	private float _lastCheckTime;

	private float _checkInterval = 360f;

	private float _maxCacheTime = 360f;

	public void SetCheckInterval(float interval)
	{
		// Zero is allowed: an interval of 0 runs the expiry pass on every Spawn after the first.
		Assert.IsTrue(interval >= 0f, string.Format("Invalid checkInterval value: {0}", interval));
		this._checkInterval = interval;
	}

	public void SetMaxCacheTime(float maxCacheTime)
	{
		Assert.IsTrue(maxCacheTime >= 0f, string.Format("Invalid maxCacheTime value: {0}", maxCacheTime));
		this._maxCacheTime = maxCacheTime;
	}

	public bool Contains(GameObject asset)
	{
		return this._assetGoPool.ContainsKey(asset);
	}

	public GameObject Clone(GameObject go)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(go);
		gameObject.SetActive(true);
		return gameObject;
	}

	public GameObject Spawn(GameObject asset)
	{
		ProfileSample.BeginSample("PrefabPoolManager.Spawn");
		if (!this._assetGoPool.ContainsKey(asset))
		{
			GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(asset);
			gameObject.SetActive(false);
			UnityEngine.Object.DontDestroyOnLoad(gameObject);
			gameObject.transform.SetParent(base.transform);
			this._assetGoPool.Add(asset, gameObject);
		}
		GameObject result = this.Clone(asset);
		this._assetLastUseTime[asset] = Time.realtimeSinceStartup;
		this.CheckUnsedGo();
		ProfileSample.EndSample();
		return result;
	}

	private void CheckUnsedGo()
	{
		// The first call only records the start time, so no pass runs until an interval has
		// elapsed after the first Spawn.
		if (this._lastCheckTime == 0f)
		{
			this._lastCheckTime = Time.realtimeSinceStartup;
			return;
		}
		float num = Time.realtimeSinceStartup - this._lastCheckTime;
		if (num < this._checkInterval)
		{
			return;
		}
		this._lastCheckTime = Time.realtimeSinceStartup;
		this._delKeys.Clear();
		// Keys are gathered first because removing from a dictionary while enumerating it throws.
		// Example with both times at 360: a pass at t=400 drops assets last spawned before t=40.
		foreach (KeyValuePair<GameObject, GameObject> current in this._assetGoPool)
		{
			// Each pool key has a use time, since Spawn sets it right after adding the key.
			if (Time.realtimeSinceStartup - this._assetLastUseTime[current.Key] > this._maxCacheTime)
			{
				this._delKeys.Add(current.Key);
			}
		}
		foreach (GameObject key in this._delKeys)
		{
			UnityEngine.Object.Destroy(this._assetGoPool[key]);
			this._assetGoPool.Remove(key);
			this._assetLastUseTime.Remove(key);
		}
	}

	public bool Despawn(GameObject go)
	{
		return false;
	}

	public void Reset()
	{
		foreach (GameObject current in this._assetGoPool.Values)
		{
			UnityEngine.Object.Destroy(current);
		}
		this._assetGoPool.Clear();
	}

	private void OnDestroy()
	{
		this.Reset();
	}
}
