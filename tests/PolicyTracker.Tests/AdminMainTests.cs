/*
 * Renders the admin main page, types a term into its search bar and compares the remaining tool
 * card headers, in page order and joined with "|", against the expected list; an empty term keeps
 * every card.
 */
using Bunit;
using PolicyTrackerBlazor.Client.Pages;

namespace PolicyTracker.Tests;

public class AdminMainTests : PageTest
{
    [Theory]
    [InlineData("TEAM", "Teams Settings")] // by title, whatever the case
    [InlineData("admin tool", "Employee Settings|Error Log Report|Features")] // by description
    [InlineData("", "Employee Settings|Word Puzzle|Releases|Teams Settings|Error Log Report|Test 4|Roles|Features")]
    public async Task The_search_shows_only_the_matching_tool_cards(string term, string cards)
    {
        var page = Render<AdminMain>();
        // Before any input the markup holds no Employee Settings card, so even the empty-term row
        // shows that cards appear only after the search input fires.
        Assert.DoesNotContain("Employee Settings", page.Markup);

        await page.InputOn("input.searchBar", term);

        Assert.Equal(cards, string.Join("|", page.FindAll(".card-header").Select(h => h.TextContent)));
    }
}
