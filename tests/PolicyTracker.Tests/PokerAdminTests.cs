/*
 * Runs the planning-poker admin page as the default signed-in account. The tests find its panes by
 * id: backlog for waiting items, pokered for items in the current sprint, and archived, plus the
 * vote cards. Ticking rows and submitting a pane's form moves the ticked items. The score box and
 * a card's refresh link act on their own, and the results are read from Store.Backlogs by title or
 * GUID.
 */
using AngleSharp.Dom;
using Bunit;
using PolicyTrackerBlazor.Client.Pages;

namespace PolicyTracker.Tests;

public class PokerAdminTests : PageTest
{
    static readonly Guid FirstItem = Guid.Parse("ba000000-0000-0000-0000-000000000001");

    async Task<IRenderedComponent<PokerAdmin>> OpenAdmin()
    {
        await SignIn();
        var page = Render<PokerAdmin>();
        page.WaitForAssertion(() => page.Find("#pokered"));
        return page;
    }

    /// <summary>
    /// The null-conditional skips rows without a td cell, such as header rows; First throws when
    /// the title is absent from that pane.
    /// </summary>
    static IElement Row(IRenderedComponent<PokerAdmin> page, string pane, string title) =>
        page.FindAll($"#{pane} tr").First(r => r.QuerySelector("td")?.TextContent == title);

    bool Archived(string title) => Store.Backlogs.Single(b => b.Title == title).IsArchived;

    [Fact]
    public async Task Sending_a_waiting_item_puts_it_in_the_sprint()
    {
        var page = await OpenAdmin();

        // Ticks the item's checkbox; only ticked rows move when the backlog form is submitted.
        await page.ChangeOn(() => Row(page, "backlog", "Dark mode").QuerySelector("input[type=checkbox]")!, true);
        await page.SubmitOn("#backlog form");

        page.WaitForAssertion(() => Assert.Equal(Store.CurrentSprintGuid, Store.Backlogs.Single(b => b.Title == "Dark mode").SprintGuid));
        page.WaitForAssertion(() => Assert.Contains("Dark mode", page.Find("#pokered").TextContent));
        Assert.DoesNotContain("Dark mode", page.Find("#backlog").TextContent);
        // The unticked item keeps Guid.Empty as its sprint, which shows that only the ticked one
        // moved.
        Assert.Equal(Guid.Empty, Store.Backlogs.Single(b => b.Title == "Bulk assign Pulse accounts").SprintGuid);
    }

    [Fact]
    public async Task Refreshing_votes_shows_a_vote_cast_after_the_page_opened()
    {
        var page = await OpenAdmin();

        // A voting page rendered in the same test shares the store and the sign-in, so its vote
        // arrives after the admin page has loaded; the seeded estimate plus this one make two.
        var poker = Render<PlanningPoker>();
        poker.WaitForAssertion(() => poker.Find("h3"));
        await poker.ClickOn(() => poker.FindAll("button").First(b => b.TextContent == "8"));
        await poker.ClickOn(() => poker.FindAll("button").First(b => b.TextContent == "Vote"));
        poker.WaitForAssertion(() => Assert.Equal(2, Store.Backlogs.Single(b => b.BacklogGuid == FirstItem).Estimates.Count));

        // The card keeps showing the votes it had when the page opened until its link is clicked
        // to refresh it.
        Assert.DoesNotContain("Avery Admin", page.Find("#card-1051").TextContent);
        await page.ClickOn("#card-1051 a");

        page.WaitForAssertion(() => Assert.Contains(page.FindAll("#card-1051 table tr"),
            r => r.TextContent.Contains("8") && r.TextContent.Contains("Avery Admin")));
    }

    [Fact]
    public async Task Submitting_an_adjusted_score_stores_it_and_archives_nothing()
    {
        var page = await OpenAdmin();
        // The row is left ticked so that the test can show that entering a score does not archive
        // ticked items.
        await page.ChangeOn(() => Row(page, "pokered", "Export release notes as PDF").QuerySelector("input[type=checkbox]")!, true);

        await page.ChangeOn("#card-1051 input[type=number]", "5");
        await page.ClickOn("#card-1051 .input-group button");

        // The score is stored as a decimal on the first item.
        page.WaitForAssertion(() => Assert.Equal(5m, Store.Backlogs.Single(b => b.BacklogGuid == FirstItem).AdjustedScore));
        Assert.False(Archived("Export release notes as PDF"));
        Assert.DoesNotContain("Export release notes as PDF", page.Find("#archived").TextContent);
    }

    [Fact]
    public async Task Archiving_moves_the_chosen_item_to_the_archive()
    {
        var page = await OpenAdmin();

        await page.ChangeOn(() => Row(page, "pokered", "Export release notes as PDF").QuerySelector("input[type=checkbox]")!, true);
        // Submitting the sprint pane's form archives only the ticked item.
        await page.SubmitOn("#pokered form");

        page.WaitForAssertion(() => Assert.True(Archived("Export release notes as PDF")));
        page.WaitForAssertion(() => Assert.Contains("Export release notes as PDF", page.Find("#archived").TextContent));
        Assert.False(Archived("Remember the last error-log date"));
    }
}
