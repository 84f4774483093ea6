/*
 * Checks the query-string reader on the bUnit navigation manager. One shared address carries a
 * text, a Guid, an int and a decimal value, plus one value that parses as none of them. Each test
 * asks for keys with a typed out variable and checks whether parsing succeeds or falls back to
 * false and the default.
 */
using System.Globalization;
using Bunit;
using Bunit.TestDoubles;
using Microsoft.Extensions.DependencyInjection;
using PolicyTrackerBlazor.Client.Helpers;

namespace PolicyTracker.Tests;

public class QueryStringTests : BunitContext
{
    private static readonly Guid Id = Guid.Parse("b9000000-0000-0000-0000-000000000001");

    private BunitNavigationManager Navigation()
    {
        var navigation = Services.GetRequiredService<BunitNavigationManager>();
        // %20 must come back as a space, and bad=abc is the one value that fits none of the
        // numeric or Guid types.
        navigation.NavigateTo($"/Pulse?name=Harbor%20Bakery&id={Id}&count=42&amount=12.5&bad=abc");
        return navigation;
    }

    [Fact]
    public void Each_supported_type_is_read_from_the_query()
    {
        var navigation = Navigation();
        var culture = CultureInfo.CurrentCulture;
        // The culture is pinned so reading "12.5" does not depend on the machine's culture
        // settings; the finally puts the old culture back for later tests on the thread.
        CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo("en-US");
        try
        {
            Assert.True(navigation.TryGetQueryString("name", out string name));
            Assert.Equal("Harbor Bakery", name);
            Assert.True(navigation.TryGetQueryString("id", out Guid id));
            Assert.Equal(Id, id);
            Assert.True(navigation.TryGetQueryString("count", out int count));
            Assert.Equal(42, count);
            Assert.True(navigation.TryGetQueryString("amount", out decimal amount));
            Assert.Equal(12.5m, amount);
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void A_missing_key_or_a_value_that_does_not_parse_gives_false_and_the_default()
    {
        var navigation = Navigation();

        Assert.False(navigation.TryGetQueryString("missing", out string missing));
        Assert.Null(missing);
        Assert.False(navigation.TryGetQueryString("bad", out Guid guid));
        Assert.Equal(Guid.Empty, guid);
        Assert.False(navigation.TryGetQueryString("bad", out int number));
        Assert.Equal(0, number);
        // The id value is a valid Guid, so false here comes from DateTime not being a supported
        // target type, not from the text.
        Assert.False(navigation.TryGetQueryString("id", out DateTime unsupported));
        Assert.Equal(default, unsupported);
    }
}
