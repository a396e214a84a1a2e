/*
 * Keeps two static, process-wide lists of regex patterns, one for config text and one for chat,
 * which AddPattern and AddChatPattern fill. The Filter* methods replace each case-insensitive
 * match, applying the patterns in the order they were added, so a later pattern sees the output of
 * the earlier ones. The IsValid* methods return false at the first pattern that matches.
 * FilteString and FilterChatString apply a single given pattern and do not use the lists.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

/// <summary>
/// 
/// Steps for using Filter:
/// Add your pattern by calling: AddPattern()
/// Filter your string by calling: FilterStringInConfig()
/// 
/// </summary>

public class Filter
{
    /// <summary>
    /// Default replacement string.
    /// </summary>
    public const string DefaultReplace = "*";

    /// <summary>
    /// Duplicate patterns are kept. An invalid pattern is only noticed when a filter or check runs,
    /// at which point Regex throws.
    /// </summary>
    static public void AddPattern(string pattern)
    {
        _regexList.Add(pattern);
    }

    static public void AddChatPattern(string pattern)
    {
        _regexChatList.Add(pattern);
    }

    /// <summary>
    /// With an empty list, the input comes back unchanged; each pattern otherwise rewrites the
    /// result of the previous one.
    /// </summary>
    static public string FilterStringInConfig(string inputStr, string replace = DefaultReplace)
    {
        string newStr = inputStr;
        for (int i = 0; i < _regexList.Count; i++)
        {
            newStr = Regex.Replace(newStr, _regexList[i], replace, RegexOptions.IgnoreCase);
        }

        return newStr;
    }

    static public string FilterChatStringInConfig(string inputStr, string replace = DefaultReplace)
    {
        string newStr = inputStr;
        for (int i = 0; i < _regexChatList.Count; i++)
        {
            newStr = Regex.Replace(newStr, _regexChatList[i], replace, RegexOptions.IgnoreCase);
        }

        return newStr;
    }

    static public string FilteString(string inputStr, string pattern, string replace = DefaultReplace, RegexOptions opt = RegexOptions.IgnoreCase)
    {
        return Regex.Replace(inputStr, pattern, replace, opt);
    }

    static public string FilterChatString(string inputStr, string pattern, string replace = DefaultReplace, RegexOptions opt = RegexOptions.IgnoreCase)
    {
        return Regex.Replace(inputStr, pattern, replace, opt);
    }

    /// <summary>
    /// Returns true when no patterns have been added.
    /// </summary>
    static public bool IsValidStringInConfig(string inputStr)
    {
        for (int i = 0; i < _regexList.Count; i++)
        {
            // Matching ignores case here, like the filtering methods.
            if (Regex.IsMatch(inputStr, _regexList[i], RegexOptions.IgnoreCase))
            {
                return false;
            }
        }

        return true;
    }

    static public bool IsValidChatStringInConfig(string inputStr)
    {
        for (int i = 0; i < _regexChatList.Count; i++)
        {
            if (Regex.IsMatch(inputStr, _regexChatList[i], RegexOptions.IgnoreCase))
            {
                return false;
            }
        }

        return true;
    }

    static private List<string> _regexList = new List<string>();
    static private List<string> _regexChatList = new List<string>();
}
