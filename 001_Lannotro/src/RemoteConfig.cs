/*
 * Holds server and resource settings read from the remote_config text asset in Resources and
 * builds request URLs from them. The constructor registers each new instance as the shared one,
 * and the static getters read it. Most getters fall back to Const values or null when there is no
 * instance. CheckFormat normalizes slashes so the URL builders can join fields directly.
 */
using System;
using UnityEngine;

public class RemoteConfig
{
	private static RemoteConfig _instance;

	public string branch;

	public string resource_ip;

	public string resource_base;

	public string version_base;

	public string server_config;

	public string isInternal;

	public string cn;

	public string sdk;

	public string platform;

	public string resource_path;

	public RemoteConfig()
	{
		// Whichever instance was constructed last becomes the one GetInstance returns.
		RemoteConfig._instance = this;
	}

	public static RemoteConfig GetInstance()
	{
		return RemoteConfig._instance;
	}

	public static void LoadRemoteConfig()
	{
		Debugger.Log("开始加RemoteConfig", new object[0]);
		TextAsset textAsset = Resources.Load<TextAsset>("remote_config");
		if (textAsset)
		{
			// The result is not stored here; it is reachable only through the instance the
			// constructor registered.
			RemoteConfig remoteConfig = Util.Json2Object<RemoteConfig>(textAsset.text, null);
			remoteConfig.CheckFormat();
			Debugger.Log("RemoteConfig加载成功:" + textAsset.text, new object[0]);
		}
		else
		{
			Debugger.Log("加载不到RemoteConfig", new object[0]);
		}
	}

	public static string GetWebUrl()
	{
		RemoteConfig instance = RemoteConfig.GetInstance();
		if (instance != null)
		{
			return instance.resource_ip;
		}
		return Const.WebUrl;
	}

	public static string GetServerStateUrl()
	{
		RemoteConfig instance = RemoteConfig.GetInstance();
		if (instance != null)
		{
			if (!string.IsNullOrEmpty(instance.version_base))
			{
				// Appending the time since startup gives each request a different query string.
				return Util.CombinePath(instance.version_base, "serverstate") + "?" + Time.realtimeSinceStartup.ToString();
			}
			// Relies on CheckFormat: resource_ip ending in "/" and resource_path without a leading
			// "/" give ip + path + "/serverstate?" + time.
			return string.Format("{0}{1}/{2}?{3}", new object[]
			{
				instance.resource_ip,
				instance.resource_path,
				"serverstate",
				Time.realtimeSinceStartup
			});
		}
		return Const.ServerStateUrl + "?" + Time.realtimeSinceStartup.ToString();
	}

	public static string GetServerConfigUrl()
	{
		RemoteConfig instance = RemoteConfig.GetInstance();
		if (instance != null)
		{
			return instance.server_config + "?" + Time.realtimeSinceStartup.ToString();
		}
		return Const.ServerConfigUrl + "?" + Time.realtimeSinceStartup.ToString();
	}

	public static string GetRemoteRootUrl()
	{
		RemoteConfig instance = RemoteConfig.GetInstance();
		if (instance != null)
		{
			// Prefers resource_base, otherwise joins resource_ip, resource_path and platform; with
			// no instance or neither field set, returns null with no Const fallback.
			if (!string.IsNullOrEmpty(instance.resource_base))
			{
				return Util.CombinePath(instance.resource_base, instance.platform);
			}
			if (!string.IsNullOrEmpty(instance.resource_ip))
			{
				return Util.CombinePath(new string[]
				{
					instance.resource_ip,
					instance.resource_path,
					instance.platform
				});
			}
		}
		return null;
	}

	public static string GetVersionBaseUrl()
	{
		RemoteConfig instance = RemoteConfig.GetInstance();
		if (instance != null)
		{
			if (!string.IsNullOrEmpty(instance.version_base))
			{
				return Util.CombinePath(instance.version_base, instance.platform);
			}
			if (!string.IsNullOrEmpty(instance.resource_ip))
			{
				return Util.CombinePath(new string[]
				{
					instance.resource_ip,
					instance.resource_path,
					instance.platform
				});
			}
			return null;
		}
		return null;
	}

	public void CheckFormat()
	{
		// Unity's Debug.Assert only logs, so the normalization below still runs on bad values.
		Debug.Assert(!string.IsNullOrEmpty(this.resource_ip), "resource_ip format error!");
		Debug.Assert(!string.IsNullOrEmpty(this.resource_path), "resource_path format error!");
		Debug.Assert(!string.IsNullOrEmpty(this.server_config), "server_config format error!");
		// Example: resource_ip "x" becomes "x/", and resource_path "/p" becomes "p"; only one
		// leading slash is removed.
		if (!string.IsNullOrEmpty(this.resource_ip) && !this.resource_ip.EndsWith("/"))
		{
			this.resource_ip += "/";
		}
		if (!string.IsNullOrEmpty(this.resource_path) && this.resource_path.StartsWith("/"))
		{
			this.resource_path = this.resource_path.Substring(1);
		}
		if (!string.IsNullOrEmpty(this.server_config) && this.server_config.StartsWith("/"))
		{
			this.server_config = this.server_config.Substring(1);
		}
	}

	public static bool IsInternal()
	{
		RemoteConfig instance = RemoteConfig.GetInstance();
		// Exact, case-sensitive match on "true"; when an instance exists, isInternal must be
		// non-null.
		return instance != null && instance.isInternal.Equals("true");
	}

	public static bool IsCn()
	{
		RemoteConfig instance = RemoteConfig.GetInstance();
		return instance != null && instance.cn.Equals("true");
	}

	public static string GetSdkName()
	{
		RemoteConfig instance = RemoteConfig.GetInstance();
		if (instance != null)
		{
			return instance.sdk;
		}
		return null;
	}
}
