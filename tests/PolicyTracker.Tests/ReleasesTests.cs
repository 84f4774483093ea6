/*
 * Drives the release-notes page through its table of five cards. Rows are ticked by their title, a
 * toolbar action is confirmed in a modal, and the result is checked both in the rendered rows and
 * in the store's ReleaseCards list.
 */
using Bunit;
using PolicyTrackerBlazor.Client.Pages.Tools;

namespace PolicyTracker.Tests;

public class ReleasesTests : PageTest
{
    /// <summary>
    /// Appends n as the Guid's last digit, so it only holds for n from 0 to 9; Card(4) gives an id
    /// ending in 000000000004.
    /// </summary>
    static Guid Card(int n) => Guid.Parse($"2e1e0000-0000-0000-0000-00000000000{n}");

    IRenderedComponent<Releases> Open()
    {
        var page = Render<Releases>();
        page.WaitForAssertion(() => Assert.Equal(5, page.FindAll("tbody tr").Count));
        return page;
    }

    // A click on a card's box fires input, then change, as a browser does.
    static async Task Tick(IRenderedComponent<Releases> page, string title)
    {
        // Box is a function rather than a found element, so each event call looks the checkbox up
        // again after the previous render may have replaced it.
        AngleSharp.Dom.IElement Box() => page.FindAll("tbody tr").First(r => r.TextContent.Contains(title)).QuerySelector("input")!;
        await page.On(Box, e => e.InputAsync(true));
        await page.On(Box, e => e.ChangeAsync(true));
    }

    static async Task Confirm(IRenderedComponent<Releases> page, string action, string yesClass)
    {
        await page.On(() => page.FindAll("button").First(b => b.TextContent.Trim() == action), e => e.ClickAsync(new()));
        // The first click opens the confirm modal; the second presses the modal's button with the
        // given class.
        await page.ClickOn($".modal button.{yesClass}");
    }

    [Fact]
    public async Task Deleting_removes_the_selected_cards()
    {
        var page = Open();

        await Tick(page, "Teams can be renamed");
        await Confirm(page, "Delete", "btn-danger");

        page.WaitForAssertion(() => Assert.Equal(4, page.FindAll("tbody tr").Count));
        Assert.DoesNotContain("Teams can be renamed", page.Markup);
        var left = Store.Read(() => Store.ReleaseCards.Select(c => c.WorkItemGuid).ToList());
        // By elimination the deleted title is card 3; the comparison also depends on the store
        // keeping its cards in order.
        Assert.Equal([Card(1), Card(2), Card(4), Card(5)], left);
    }

    [Fact]
    public async Task Sending_release_notes_marks_the_selected_cards_sent()
    {
        var page = Open();

        await Tick(page, "Pulse dashboard groups by date band");
        await Tick(page, "Agents see quote status");
        await Confirm(page, "Send Release Notes", "btn-primary");

        page.WaitForAssertion(() => Assert.Equal(3, page.FindAll("tbody tr").Count));
        Assert.DoesNotContain("Agents see quote status", page.Markup);
        var sent = Store.Read(() => Store.ReleaseCards.Where(c => c.Sent).Select(c => c.WorkItemGuid).ToList());
        Assert.Equal([Card(1), Card(4)], sent);
    }
}
