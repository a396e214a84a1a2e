/*
 * Registers one general and one chat pattern, then checks that filtering and validity checks match
 * them regardless of case, replace a match with the default or a given mark, and leave an empty
 * string valid and unchanged.
 */
using Xunit;

public class FilterTests
{
    [Fact]
    public void ChecksAndReplacesBadWords()
    {
        Filter.AddPattern("darn");
        Filter.AddChatPattern("heck");
        Assert.Equal("you * it", Filter.FilterStringInConfig("you DaRn it"));
        Assert.Equal("", Filter.FilterStringInConfig(""));
        Assert.True(Filter.IsValidStringInConfig(""));
        Assert.False(Filter.IsValidStringInConfig("darn"));
        // Checking ignores case, like filtering.
        Assert.False(Filter.IsValidStringInConfig("DARN"));
        Assert.Equal("what the #", Filter.FilterChatStringInConfig("what the Heck", "#"));
        Assert.False(Filter.IsValidChatStringInConfig("heck"));
        Assert.False(Filter.IsValidChatStringInConfig("HECK"));
        // FilteString replaces the given text with the third argument.
        Assert.Equal("a-b", Filter.FilteString("a b", " ", "-"));
    }
}
