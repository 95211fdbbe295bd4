/*
 * Checks that ConfigTools.StrToIntArray fills the ref array from a comma list and throws
 * FormatException on empty input.
 */
using System;
using Xunit;

public class ConfigToolsTests
{
    [Fact]
    public void StrToIntArryParsesCommaListsAndThrowsOnEmpty()
    {
        int[] res = null;
        ConfigTools.StrToIntArray("1,2,30", ref res);
        Assert.Equal(new[] { 1, 2, 30 }, res);
        Assert.Throws<FormatException>(() => ConfigTools.StrToIntArray("", ref res));
    }
}
