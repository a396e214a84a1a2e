using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using LitJson;
using UnityEngine;

/// <summary>
/// Util's file, path, JSON, md5, version, language-bundle and type-path helpers used by the
/// asset updater and the resource manager.
/// </summary>
public static partial class Util
{
    private const string kI18nBundleRoot = "assets/i18n/";
    private const string kBundleExtension = ".assetbundle";
    private static string _version;

    /// <summary>
    /// Joins path or URL parts with single slashes; empty parts are skipped.
    /// </summary>
    public static string CombinePath(params string[] parts)
    {
        StringBuilder sb = new StringBuilder();
        foreach (string part in parts)
        {
            if (string.IsNullOrEmpty(part))
            {
                continue;
            }
            if (sb.Length == 0)
            {
                sb.Append(part.Replace('\\', '/').TrimEnd('/'));
            }
            else
            {
                sb.Append('/').Append(part.Replace('\\', '/').Trim('/'));
            }
        }
        return sb.ToString();
    }

    /// <summary>
    /// The URL WWW reads a streaming asset from: Android's are already jar URLs.
    /// </summary>
    public static string GetStreamAssetWWWPath(string path)
    {
        return path.Contains("://") ? path : "file://" + path;
    }

    public static bool IsFileExist(string path)
    {
        return File.Exists(path);
    }

    public static string ReadAllTextFromFile(string path)
    {
        return File.ReadAllText(path);
    }

    public static void RemoveDirectory(string path)
    {
        if (Directory.Exists(path))
        {
            Directory.Delete(path, true);
        }
    }

    public static T Json2Object<T>(string json, T defaultValue = default(T))
    {
        try
        {
            return JsonMapper.ToObject<T>(json);
        }
        catch (Exception e)
        {
            Debugger.LogError("Json2Object<{0}> failed: {1}", typeof(T).Name, e.Message);
            return defaultValue;
        }
    }

    public static string Object2Json(object obj)
    {
        return JsonMapper.ToJson(obj);
    }

    /// <summary>
    /// Reads the asset list (asset path to bundle name).
    /// </summary>
    public static T DeserializeAssetsMap<T>(string json)
    {
        return JsonMapper.ToObject<T>(json);
    }

    public static string md5ByteArray(byte[] bytes)
    {
        using (MD5 md5 = MD5.Create())
        {
            byte[] hash = md5.ComputeHash(bytes);
            StringBuilder sb = new StringBuilder();
            foreach (byte b in hash)
            {
                sb.Append(b.ToString("x2"));
            }
            return sb.ToString();
        }
    }

    /// <summary>
    /// The resource version the game runs with (the app's or the last updated one).
    /// </summary>
    public static void SetVersion(string version)
    {
        _version = version;
    }

    /// <summary>
    /// Key of an asset loaded as a type, so one path loaded as two types keeps two entries.
    /// </summary>
    public static string GetTypePath(string path, Type t)
    {
        return string.Format("{0}:{1}", t == null ? string.Empty : t.FullName, path);
    }

    /// <summary>
    /// Language bundles live under assets/i18n/; each language has its own file, named with the
    /// language as extension instead of .assetbundle.
    /// </summary>
    public static bool IsI18nAssetBundle(string name)
    {
        return name.StartsWith(kI18nBundleRoot, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// True when the name is already a language's file, not the shared bundle name.
    /// </summary>
    public static bool IsI18nUsedAssetBundle(string name)
    {
        return IsI18nAssetBundle(name) && !name.EndsWith(kBundleExtension, StringComparison.OrdinalIgnoreCase);
    }

    public static bool IsInternal
    {
        get { return RemoteConfig.IsInternal(); }
    }

    public static bool NetAvailable
    {
        get { return Application.internetReachability != NetworkReachability.NotReachable; }
    }

    public static bool IsWifi
    {
        get { return Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork; }
    }

    /// <summary>
    /// The component of the type on the object, added when it has none.
    /// </summary>
    public static T AddComponent<T>(GameObject go) where T : Component
    {
        T component = go.GetComponent<T>();
        if (component == null)
        {
            component = go.AddComponent<T>();
        }
        return component;
    }
}
