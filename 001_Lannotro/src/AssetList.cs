/*
 * Holds a platform name, a string-to-string file map, and the list's file name as a static field.
 */
using System.Collections.Generic;
using LitJson;
using System.Security.Cryptography;
using UnityEngine;

public class AssetList
{
    public static string kAssetListFileName = "asset_list.json";

    public string platform = string.Empty;

    public Dictionary<string, string> files = new Dictionary<string, string>();
}
