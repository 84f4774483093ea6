/*
 * Exercises the feature administration page as the default signed-in account. It adds a feature
 * through its modal, refuses one without a group, edits live and sunset dates in the row, edits
 * details in the advanced modal, restores a retired feature and searches. Each action goes through
 * the page, and the test then checks both the rendered table and the record in Store, read by
 * FeatureId through Store.Read, so a pass needs the UI and the stored data to agree.
 */
using AngleSharp.Dom;
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using PolicyTrackerBlazor.Client.Pages;

namespace PolicyTracker.Tests;

public class FeatureTests : PageTest
{
    /// <summary>
    /// GUID expected in LastSavedByEmployeeGuid after an edit, which is the account that the
    /// no-argument SignIn uses.
    /// </summary>
    static readonly Guid Avery = Guid.Parse("aaaaaaaa-0000-0000-0000-000000000001");

    async Task<IRenderedComponent<FeaturePage>> Open()
    {
        await SignIn();
        var page = Render<FeaturePage>();
        // Three active rows is the seeded starting point; the later count of four, after an add or
        // a restore, is relative to it.
        page.WaitForAssertion(() => Assert.Equal(3, page.FindAll("tbody tr").Count));
        return page;
    }

    /// <summary>
    /// Matches on the second cell, the feature name, using StartsWith because that cell can hold
    /// more text after the name, such as the description; First throws when no row matches.
    /// </summary>
    static IElement Row<T>(IRenderedComponent<T> page, string name) where T : Microsoft.AspNetCore.Components.IComponent =>
        page.FindAll("tbody tr").First(r => r.Children[1].TextContent.StartsWith(name));

    /// <summary>
    /// Single throws if the id is absent or duplicated, so a failed lookup shows up as an exception
    /// and never as a false pass.
    /// </summary>
    static ZenvotraApi.Shared.Feature Saved(PolicyTracker.Service.Store store, int id) =>
        store.Read(() => store.Features.Single(f => f.FeatureId == id));

    [Fact]
    public async Task A_new_feature_is_added_to_its_group()
    {
        var page = await Open();

        await page.On(() => page.FindAll("button").First(b => b.TextContent == "Add New Feature"), e => e.ClickAsync(new()));
        await page.ChangeOn("#featureName", "Claims Inbox");
        await page.ChangeOn("#featureDesc", "Claims waiting for review");
        // The group select takes the group's id as text; group 3 is shown as Planning in the new
        // row's first cell.
        await page.ChangeOn("#featureGroup", "3");
        // Index 0 is the add modal's primary button; the advanced modal's footer is also in the
        // markup and takes index 1.
        await page.On(() => page.FindAll(".modal-footer .btn-primary")[0], e => e.ClickAsync(new()));

        page.WaitForAssertion(() => Assert.Equal(4, page.FindAll("tbody tr").Count));
        Assert.Equal("Planning", Row(page, "Claims Inbox").Children[0].TextContent);
        var saved = Store.Read(() => Store.Features.Single(f => f.FeatureName == "Claims Inbox"));
        Assert.Equal(3, saved.FeatureGroupId);
        Assert.Equal("Claims waiting for review", saved.FeatureDescription);
    }

    [Fact]
    public async Task A_new_feature_without_a_group_is_refused_with_a_message()
    {
        var page = await Open();

        await page.On(() => page.FindAll("button").First(b => b.TextContent == "Add New Feature"), e => e.ClickAsync(new()));
        await page.ChangeOn("#featureName", "Claims Inbox");
        await page.On(() => page.FindAll(".modal-footer .btn-primary")[0], e => e.ClickAsync(new()));

        // The toast is checked right after the click with no wait, and both the row count and the
        // store must be left untouched.
        Assert.Contains(Services.GetRequiredService<BlazorStrap.IBlazorStrap>().Toaster.Toasts, t => t.Content == "Feature Group is Required");
        Assert.Equal(3, page.FindAll("tbody tr").Count);
        Assert.DoesNotContain(Store.Read(() => Store.Features), f => f.FeatureName == "Claims Inbox");
    }

    [Fact]
    public async Task Live_and_sunset_dates_are_changed_in_the_row()
    {
        var page = await Open();
        var liveDate = Saved(Store, 3).FeatureLiveDateZoned;

        // An impossible date is refused with a toast, and the stored live date of feature 3 must
        // still equal the value read before the attempt.
        await page.On(() => Row(page, "Planning Poker").QuerySelectorAll("input")[0], e => e.ChangeAsync("13-45-2024"));
        Assert.Contains(Services.GetRequiredService<BlazorStrap.IBlazorStrap>().Toaster.Toasts, t => t.Content == "Live Date Update Failed");
        Assert.Equal(liveDate, Saved(Store, 3).FeatureLiveDateZoned);

        // Dates are typed as MM-dd-yyyy; only the date part is compared, since the stored value is
        // zoned and may carry a time.
        await page.On(() => Row(page, "Planning Poker").QuerySelectorAll("input")[0], e => e.ChangeAsync("11-15-2024"));
        page.WaitForAssertion(() => Assert.Equal(new DateTime(2024, 11, 15), Saved(Store, 3).FeatureLiveDateZoned.Date));
        await page.On(() => Row(page, "Planning Poker").QuerySelectorAll("input")[1], e => e.ChangeAsync("01-31-2031"));
        page.WaitForAssertion(() => Assert.Equal(new DateTime(2031, 1, 31), Saved(Store, 3).FeatureSunsetDateZoned.Date));

        // After both saves, the inputs must show the new dates in the same MM-dd-yyyy form, and
        // the fifth cell must show the signed-in user's display name as the last saver.
        page.WaitForAssertion(() => Assert.Equal("01-31-2031", Row(page, "Planning Poker").QuerySelectorAll("input")[1].GetAttribute("value")));
        Assert.Equal("11-15-2024", Row(page, "Planning Poker").QuerySelectorAll("input")[0].GetAttribute("value"));
        Assert.Equal("Avery Admin", Row(page, "Planning Poker").Children[4].TextContent);
    }

    [Fact]
    public async Task A_features_details_are_edited_in_the_advanced_modal()
    {
        var page = await Open();

        // A row's first button opens the advanced modal, prefilled from that feature.
        await page.On(() => Row(page, "Pulse Dashboard").QuerySelector("button")!, e => e.ClickAsync(new()));
        Assert.Equal("Renewals by date band", page.Find("#featureDescription").GetAttribute("value"));
        await page.ChangeOn("#featureDescription", "Renewals grouped by band");
        await page.ChangeOn("#featureMenuText", "Pulse Board");
        await page.On(() => page.FindAll(".modal-footer .btn-primary")[1], e => e.ClickAsync(new()));

        page.WaitForAssertion(() => Assert.Equal("Avery Admin", Row(page, "Pulse Dashboard").Children[4].TextContent));
        Assert.Contains("Renewals grouped by band", Row(page, "Pulse Dashboard").TextContent);
        var saved = Saved(Store, 2);
        Assert.Equal("Pulse Board", saved.MenuText);
        Assert.Equal("Renewals grouped by band", saved.FeatureDescription);
        Assert.Equal(Avery, saved.LastSavedByEmployeeGuid);
    }

    [Fact]
    public async Task A_retired_feature_is_brought_back()
    {
        var page = await Open();

        // On the Retired tab the restore button is the row's first button; once feature 4 is no
        // longer retired, the Retired list empties and the Active tab grows to four rows.
        await page.On(() => page.FindAll(".nav-link").First(b => b.TextContent == "Retired"), e => e.ClickAsync(new()));
        await page.On(() => Row(page, "Legacy Reports").QuerySelector("button")!, e => e.ClickAsync(new()));

        page.WaitForAssertion(() => Assert.False(Saved(Store, 4).IsRetired));
        page.WaitForAssertion(() => Assert.Empty(page.FindAll("tbody tr")));
        await page.On(() => page.FindAll(".nav-link").First(b => b.TextContent == "Active"), e => e.ClickAsync(new()));
        Assert.Equal(4, page.FindAll("tbody tr").Count);
        Assert.Equal("Admin Tools", Row(page, "Legacy Reports").Children[0].TextContent);
    }

    [Fact]
    public async Task The_search_matches_feature_name_or_group()
    {
        var page = await Open();

        // The search box matches the group as well as the name: the upper-case group query and the
        // lower-case name query each leave exactly one row.
        await page.InputOn(".searchBar", "ADMIN");
        Assert.StartsWith("Employee Options", Assert.Single(page.FindAll("tbody tr")).Children[1].TextContent);

        await page.InputOn(".searchBar", "poker");
        Assert.StartsWith("Planning Poker", Assert.Single(page.FindAll("tbody tr")).Children[1].TextContent);
    }
}
