/*
 * Holds a platform name, a map from key to ABFileInfo (an MD5 string and a size), and the list's
 * file name.
 */
using System.Collections.Generic;

public class ABFileInfo
{
    public string strmd5;
    public int size;
}

public class ABList
{
    public static string kABListFileName = "asset_bundle_list.json";

    public string platform = string.Empty;

    public Dictionary<string, ABFileInfo> files = new Dictionary<string, ABFileInfo>();
}
