/*
 * Reference-counts one AssetBundle and the bundles it depends on, retaining each dependency once
 * when it is added. When Release drops the count to zero, the bundle and its loaded objects are
 * unloaded and each dependency is released, which can cascade down the chain. ReleaseForce unloads
 * any still-held bundle at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Profiling;

public class BundleWrap
{
	private AssetBundle _bundle;

	private string _name = string.Empty;

	private List<BundleWrap> _dependBudles = new List<BundleWrap>();

	private int _retainCount;

	private int _directRetain;

	public BundleWrap(string name, AssetBundle bundle)
	{
		this._name = name;
		this._bundle = bundle;
	}

	public string GetName()
	{
		return this._name;
	}

	public void AddDependBundle(BundleWrap dep)
	{
		dep.Retain(false);
		this._dependBudles.Add(dep);
	}

	public List<BundleWrap> GetDependBundles()
	{
		return this._dependBudles;
	}

	public void Retain(bool isDirect)
	{
		Assert.IsTrue(this._retainCount >= 0);
		this._retainCount++;
		if (isDirect)
		{
			this._directRetain++;
		}
	}

	public int GetRetainCount()
	{
		return this._retainCount;
	}

	public void ReleaseForce(bool isSelfOnly = false)
	{
		if (this._retainCount < 1)
		{
			return;
		}
		this._retainCount = 0;
		this._ReleaseImpl(true, isSelfOnly);
	}

	public void Release(bool isDirect)
	{
		// A bundle whose name contains this path is never unloaded through Release; only
		// ReleaseForce reaches it.
		if (this._name.Contains("assets/code/shaders.assetbundle"))
		{
			return;
		}
		// Already unloaded with no holders: a further Release does nothing instead of failing the
		// assertion.
		if (this._retainCount == 0 && this._bundle == null)
		{
			return;
		}
		Assert.IsTrue(this._retainCount > 0);
		this._retainCount--;
		if (isDirect)
		{
			this._directRetain--;
		}
		// Example: A depends on B, so B holds 1; one AssetWrap on A gives A 1. Its Unload drops A
		// to 0, which unloads A and calls B.Release(false), which unloads B.
		if (this._retainCount == 0)
		{
			this._ReleaseImpl(false, false);
		}
	}

	protected void _ReleaseImpl(bool isForce = false, bool isSelfOnly = false)
	{
		if (this._bundle != null)
		{
			this._bundle.Unload(true);
			this._bundle = null;
		}
		foreach (BundleWrap current in this._dependBudles)
		{
			// A forced release zeroes each dependency whatever its other holders; isSelfOnly keeps
			// dependencies on a normal one-step release.
			if (isForce && !isSelfOnly)
			{
				current.ReleaseForce(false);
			}
			else
			{
				current.Release(false);
			}
		}
		this._dependBudles.Clear();
	}

	public UnityEngine.Object LoadAsset(string path, Type t)
	{
		ProfileSample.BeginSample("BuddleWrap.LoadAsset");
		UnityEngine.Object asset = this._bundle.LoadAsset(path, t);
		ProfileSample.EndSample();
		return asset;
	}

	public IEnumerator LoadAssetCoroutine(string path, Type t, Action<UnityEngine.Object> callback)
	{
		ResourceManager.AssetTrackLog("start async load asset {0}", new object[]
		{
			path
		});
		AssetBundleRequest request = this._bundle.LoadAssetAsync(path, t);
		yield return request;
		ResourceManager.AssetTrackLog("finish async load asset {0}", new object[]
		{
			path
		});
		callback(request.asset);
		yield break;
	}

	public int GetDirectRetainCount()
	{
		return this._directRetain;
	}
}
