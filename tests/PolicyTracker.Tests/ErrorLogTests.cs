/*
 * Drives the error-log report page through bUnit against the seeded store. Every test opens the
 * page on today's five logs. It then changes the date search, the free-text or column filters, the
 * header sort or the pager, and reads the result back as the IDs in the table body. Row checks go
 * through WaitForAssertion, which reruns the assertion on each render until the page's
 * asynchronous load has caught up.
 */
using AngleSharp.Dom;
using Bunit;
using PolicyTracker.Service;
using PolicyTrackerBlazor.Client.Pages;

namespace PolicyTracker.Tests;

public class ErrorLogTests : PageTest
{
    /// <summary>
    /// Reads the first cell of each body row, the ID column, in display order; a body row without a
    /// td cell would throw here.
    /// </summary>
    static string[] Ids(IRenderedComponent<ErrorLogsReport> page) =>
        page.FindAll("tbody tr").Select(r => r.QuerySelector("td")!.TextContent).ToArray();

    IRenderedComponent<ErrorLogsReport> Open()
    {
        var page = Render<ErrorLogsReport>();
        // Five seeded logs dated today, newest ID first, is the starting state every test compares
        // against.
        page.WaitForAssertion(() => Assert.Equal(["5", "4", "3", "2", "1"], Ids(page)));
        return page;
    }

    [Fact]
    public async Task Opens_on_todays_logs_and_shows_another_day_when_searched()
    {
        var page = Open();

        // The date input takes yyyy-MM-dd; yesterday holds two seeded logs, 7 and 6.
        await page.ChangeOn("#dateSearched", DateTime.UtcNow.Date.AddDays(-1).ToString("yyyy-MM-dd"));
        await page.ClickOn("#searchDate");

        page.WaitForAssertion(() => Assert.Equal(["7", "6"], Ids(page)));
        Assert.Contains("DocController.UploadDoc", page.Find("tbody").TextContent);
    }

    [Theory]
    [InlineData("")]
    [InlineData("12/45/2026")]
    public async Task Searching_with_a_cleared_or_mistyped_date_asks_for_a_date_and_leaves_the_button_usable(string date)
    {
        var page = Open();

        await page.ChangeOn("#dateSearched", date);
        await page.ClickOn("#searchDate");

        page.WaitForAssertion(() => Assert.Equal("Please enter a valid date!", page.Find("#validationMsg").TextContent));
        Assert.False(page.Find("#searchDate").HasAttribute("disabled"));
        // A refused search leaves today's rows in place instead of clearing the table.
        Assert.Equal(["5", "4", "3", "2", "1"], Ids(page));
    }

    [Fact]
    public async Task The_free_text_filter_matches_any_column()
    {
        var page = Open();

        await page.InputOn("#customFilter", "TIMEOUT");
        // Each query replaces the one before: TIMEOUT leaves only log 2, and eemployee leaves logs
        // 4 and 1, still newest first.
        page.WaitForAssertion(() => Assert.Equal(["2"], Ids(page)));

        await page.InputOn("#customFilter", "eemployee");
        page.WaitForAssertion(() => Assert.Equal(["4", "1"], Ids(page)));
    }

    [Fact]
    public async Task A_column_filter_with_capital_letters_matches()
    {
        var page = Open();

        // The first header input filters the first column; the mixed-case "Sql" must still find
        // row 2.
        await page.On(() => page.FindAll("th input")[0], e => e.InputAsync("Sql"));

        page.WaitForAssertion(() => Assert.Equal(["2"], Ids(page)));
    }

    [Fact]
    public async Task Clicking_a_header_sorts_by_that_column_and_again_turns_the_order_round()
    {
        var page = Open();

        // The second header sorts ascending on its first click (3, 1, 4, 2, 5), and a second click
        // gives exactly the reverse (5, 2, 4, 1, 3).
        await page.On(() => page.FindAll("th span")[1], e => e.ClickAsync(new()));
        page.WaitForAssertion(() => Assert.Equal(["3", "1", "4", "2", "5"], Ids(page)));

        await page.On(() => page.FindAll("th span")[1], e => e.ClickAsync(new()));
        page.WaitForAssertion(() => Assert.Equal(["5", "2", "4", "1", "3"], Ids(page)));
    }

    [Fact]
    public async Task A_day_with_more_than_twenty_logs_is_shown_twenty_to_a_page()
    {
        // Adds 21 logs, IDs 101 to 121, each timed at today's midnight plus its ID in minutes, so
        // today holds 26 logs before the page first loads.
        Store.Do(() =>
        {
            for (int id = 101; id <= 121; id++)
                Store.ErrorLogs.Add(new ErrorLogRec
                {
                    ErrorLogId = id, ErrorSource = "Burst", TriggeredByUser = "aadmin", UrlOrFormName = "/Burst",
                    ErrorDate = new DateTimeOffset(DateTime.UtcNow.Date.AddMinutes(id), TimeSpan.Zero)
                });
            return true;
        });
        var page = Render<ErrorLogsReport>();
        page.WaitForAssertion(() => Assert.Equal(20, page.FindAll("tbody tr").Count));
        // With 20 rows to a page, page one is the five seeded logs followed by 121 down to 107 (15
        // rows), which leaves 106 down to 101 for page two, as the check below expects.
        Assert.Equal("5", Ids(page)[0]);

        // Picks the pager button labelled 2; First throws if the pager rendered no such button.
        await page.On(() => page.FindAll(".page-link").First(b => b.TextContent == "2"), e => e.ClickAsync(new()));

        page.WaitForAssertion(() => Assert.Equal(6, page.FindAll("tbody tr").Count));
        Assert.Equal(["106", "105", "104", "103", "102", "101"], Ids(page));
    }
}
