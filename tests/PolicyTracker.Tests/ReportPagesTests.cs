using Bunit;
using PolicyTrackerBlazor.Client.Pages;

namespace PolicyTracker.Tests;

public class ReportPagesTests : PageTest
{
    [Fact]
    public void The_market_summary_shows_the_report_for_the_flex_response_in_the_address()
    {
        var flexResponse = Guid.Parse("f1e00000-0000-0000-0000-000000000003");

        var page = Render<MarketSummary>(p => p.Add(x => x.FlexResponseGuid, flexResponse));

        Assert.Contains($"Market summary for Flex response {flexResponse}", page.Find(".market-summary").TextContent);
    }

    [Fact]
    public void Divisions_shows_the_year_picker_and_the_division_table()
    {
        // The page opens with an unclosed comment ("<!-- ... ->"); a browser ends it with its own
        // markup block, but bunit parses the whole page at once, so this reads the markup text.
        var page = Render<Divisions>();

        Assert.Contains($"value=\"{DateTime.Now.Year}\"", page.Markup);
        Assert.Contains("Select Period:", page.Markup);
        Assert.Contains("<th scope=\"row\">Strawhat</th>", page.Markup);
    }
}
