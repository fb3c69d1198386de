/*
 * Checks PCommon's conversions between GCryptValue collections and their saved text. A list is
 * written as its values joined by '@'. A dictionary is written as key@value pairs separated by
 * spaces. The String2 methods refill the collection they are given, which is emptied first.
 * Value2Crypt and Crypt2Value convert between plain and wrapped collections.
 */
using System;
using System.Collections.Generic;
using Xunit;

/// <summary>PCommon's conversions that the managers save their lists and tables with.</summary>
public class PCommonTests
{
    [Fact]
    public void ListsRoundTripThroughAtSignText()
    {
        List<GCryptValue<int>> list = new List<GCryptValue<int>> { new GCryptValue<int>(3), new GCryptValue<int>(7), new GCryptValue<int>(12) };
        Assert.Equal("3@7@12", PCommon.List2String(list));
        Assert.Equal(string.Empty, PCommon.List2String(new List<GCryptValue<int>>()));

        List<GCryptValue<int>> back = new List<GCryptValue<int>> { new GCryptValue<int>(99) };
        // The 99 already in the list is gone, and "x" cannot be parsed, so it is read as 0. The
        // result is 3, 0, 12.
        PCommon.String2List(back, "3@x@12");
        Assert.Equal(new[] { 3, 0, 12 }, PCommon.Crypt2Value(back));
        // Null text empties the list rather than leaving its old content.
        PCommon.String2List(back, null);
        Assert.Empty(back);
        Assert.Empty(PCommon.Crypt2Value<int>(null));
    }

    [Fact]
    public void DictionariesRoundTripAndRejectBrokenText()
    {
        Dictionary<int, GCryptValue<int>> grades = new Dictionary<int, GCryptValue<int>> { { 1, new GCryptValue<int>(5) }, { 2, new GCryptValue<int>(9) } };
        Assert.Equal("1@5 2@9", PCommon.Dic2String(grades));

        Dictionary<int, GCryptValue<int>> back = new Dictionary<int, GCryptValue<int>> { { 7, new GCryptValue<int>(1) } };
        PCommon.String2Dic(back, "1@5 2@9");
        Assert.Equal(new Dictionary<int, int> { { 1, 5 }, { 2, 9 } }, PCommon.Crypt2Value(back));

        Dictionary<int, GCryptValue<bool>> shown = new Dictionary<int, GCryptValue<bool>>();
        // A bool written by Dic2String must read back as the same value.
        PCommon.String2Dic(shown, PCommon.Dic2String(new Dictionary<int, GCryptValue<bool>> { { 4, new GCryptValue<bool>(true) } }));
        Assert.True(shown[4].value);
        Dictionary<string, GCryptValue<bool>> named = new Dictionary<string, GCryptValue<bool>>();
        // Parsing accepts both the word "False" and "1" as bools.
        PCommon.String2Dic(named, "Lab@False Spin@1");
        Assert.False(named["Lab"].value);
        Assert.True(named["Spin"].value);

        PCommon.String2Dic(back, string.Empty);
        Assert.Empty(back);
        // A repeated key throws ArgumentException, as Dictionary.Add does, so the caller sees the
        // broken text.
        Assert.Throws<ArgumentException>(() => PCommon.String2Dic(back, "1@5 1@6"));
        // A pair with no '@' has no value part, and reading it throws IndexOutOfRangeException.
        Assert.Throws<IndexOutOfRangeException>(() => PCommon.String2Dic(back, "1"));
    }

    [Fact]
    public void Value2CryptReplacesTheContentOfAGivenResult()
    {
        List<GCryptValue<int>> result = new List<GCryptValue<int>> { new GCryptValue<int>(1) };
        // The old entry 1 is dropped, so the result holds only the converted values.
        PCommon.Value2Crypt(new List<int> { 4, 5 }, result);
        Assert.Equal(new[] { 4, 5 }, PCommon.Crypt2Value(result));

        Dictionary<string, GCryptValue<int>> dic = new Dictionary<string, GCryptValue<int>> { { "old", new GCryptValue<int>(1) } };
        PCommon.Value2Crypt(new Dictionary<string, int> { { "new", 2 } }, dic);
        Assert.Equal(new Dictionary<string, int> { { "new", 2 } }, PCommon.Crypt2Value(dic));
    }
}
