/*
 * Tracks one asset by weak reference plus its source bundle, holding a direct retain on that
 * bundle from construction until Unload.
 */
using System;

public class AssetWrap
{
	private BundleWrap _refBundle;

	private string _path;

	private WeakReference _refAsset;

	private Type _type;

	public AssetWrap(UnityEngine.Object asset, BundleWrap refBundle, string path, Type type = null)
	{
		this._refBundle = refBundle;
		this._refBundle.Retain(true);
		this._path = path;
		this._type = type;
		this._refAsset = new WeakReference(asset);
	}

	public void ResetAsset(UnityEngine.Object asset)
	{
		this._refAsset = new WeakReference(asset);
	}

	public string GetPath()
	{
		return this._path;
	}

	public new Type GetType()
	{
		return this._type;
	}

	public string GetTypePath()
	{
		return Util.GetTypePath(this._path, this._type);
	}

	public BundleWrap GetRefBundle()
	{
		return this._refBundle;
	}

	public UnityEngine.Object GetAsset()
	{
		return (UnityEngine.Object)this._refAsset.Target;
	}

	public bool IsUnused()
	{
		// The cast makes == use UnityEngine.Object equality, so destroyed Unity objects also count
		// as unused.
		return this.GetAsset() == null;
	}

	/// <summary>
	/// A second Unload skips the bundle release; GetAsset cannot be called afterwards, as _refAsset
	/// is null.
	/// </summary>
	public void Unload()
	{
		this._refAsset = null;
		if (this._refBundle != null)
		{
			this._refBundle.Release(true);
			this._refBundle = null;
		}
	}
}
