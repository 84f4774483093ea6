/*
 * Checks the Pulse dashboard's two grids as the default signed-in account. The first grid holds
 * only Needs Review rows, and the second is the main grid; both count accounts per status and
 * sub-status across six date bands. The tests narrow the main grid with the program, broker and
 * name filters and open a count's details. Rows are compared as pipe-joined cell texts, in which a
 * lone status name is a group heading row.
 */
using Bunit;
using Dashboard = PolicyTrackerBlazor.Client.Pages.Pulse.Index;

namespace PolicyTracker.Tests;

public class PulseDashboardTests : PageTest
{
    async Task<IRenderedComponent<Dashboard>> OpenDashboard()
    {
        await SignIn();
        var page = Render<Dashboard>();
        // Both grids being rendered means the data has loaded.
        page.WaitForAssertion(() => Assert.Equal(2, page.FindAll("table").Count));
        return page;
    }

    /// <summary>Each body row of one grid as its cells' text joined by "|".</summary>
    static List<string> Rows(IRenderedComponent<Dashboard> page, int grid) =>
        page.FindAll("table")[grid].QuerySelectorAll("tbody tr")
            .Select(r => string.Join("|", r.Children.Select(c => c.TextContent.Trim()))).ToList();

    [Fact]
    public async Task The_grids_count_accounts_by_status_sub_status_and_date_band()
    {
        var page = await OpenDashboard();

        // A count row reads sub-status, then six band counts: New|1|0|0|0|1|1 means three
        // accounts, one each in the first, fifth and sixth bands.
        Assert.Equal(new[] { "Renewal", "Needs Review|0|0|0|1|0|0", "Quoted", "Needs Review|0|1|0|0|0|0" }, Rows(page, 0));
        Assert.Equal(new[]
        {
            "Renewal", "Initial Email Sent|0|1|0|0|0|0", "New|1|0|0|0|1|1",
            "Quoted", "Awaiting Agent|0|0|1|0|0|0"
        }, Rows(page, 1));
    }

    [Fact]
    public async Task Program_broker_and_search_filters_narrow_the_main_grid()
    {
        var page = await OpenDashboard();

        // Choosing a program leaves only that program's single quoted account, and the empty
        // option clears the filter again.
        await page.ChangeOn(() => page.FindAll("select")[0], "Commercial Auto");
        Assert.Equal(new[] { "Quoted", "Awaiting Agent|0|0|1|0|0|0" }, Rows(page, 1));

        await page.ChangeOn(() => page.FindAll("select")[0], "");
        await page.ChangeOn(() => page.FindAll("select")[1], "Emery Employee");
        // With the program cleared, a broker and a lower-case name search together leave one
        // renewal in the fifth band.
        await page.InputOn("input[placeholder='Search insured name']", "cedar");
        Assert.Equal(new[] { "Renewal", "New|0|0|0|0|1|0" }, Rows(page, 1));
    }

    [Fact]
    public async Task Going_back_to_no_program_keeps_needs_review_accounts_out_of_the_main_grid()
    {
        var page = await OpenDashboard();
        var mainGrid = Rows(page, 1);

        await page.ChangeOn(() => page.FindAll("select")[0], "Commercial Auto");
        await page.ChangeOn(() => page.FindAll("select")[0], "");
        // After the round trip, the main grid must match the first load exactly, with no Needs
        // Review row added.
        Assert.Equal(mainGrid, Rows(page, 1));
    }

    [Fact]
    public async Task A_count_opens_the_band_details_with_links_to_the_accounts()
    {
        var page = await OpenDashboard();

        // The fifth link of the New row opens the details for the band it counts, which here is
        // one account with a link to its details page.
        await page.ClickOn(() => page.FindAll("table")[1].QuerySelectorAll("tbody tr")
            .Single(r => r.Children[0].TextContent == "New").QuerySelectorAll("a")[4]);

        page.WaitForAssertion(() => Assert.Equal("60 Days Account Details", page.Find(".modal.d-block .modal-title").TextContent));
        var link = page.Find(".modal.d-block tbody a");
        Assert.Equal("Cedar Point Marina", link.TextContent);
        Assert.Equal("/Pulse/Details/c5000000-0000-0000-0000-000000000005", link.GetAttribute("href"));
        Assert.Single(page.FindAll(".modal.d-block tbody tr"));
    }
}
