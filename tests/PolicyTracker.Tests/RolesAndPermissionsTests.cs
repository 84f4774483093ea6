/*
 * Exercises the role and permission admin pages. Each test renders the page, waits for the seeded
 * rows, works a modal through its inputs and buttons, and then checks both the table and the
 * store. Roles start with five rows and permissions with nine. Account type and permission choices
 * are made by id value; text areas are filled with input events, while other fields use change
 * events.
 */
using AngleSharp.Dom;
using Bunit;
using PolicyTrackerBlazor.Client.Pages.Tools;

namespace PolicyTracker.Tests;

public class RolesAndPermissionsTests : PageTest
{
    /// <summary>
    /// Picks the first row whose text contains the given text, so a text that also appears in an
    /// earlier row returns that earlier row.
    /// </summary>
    static IElement Row<T>(IRenderedComponent<T> page, string text) where T : Microsoft.AspNetCore.Components.IComponent =>
        page.FindAll("tbody tr").First(r => r.TextContent.Contains(text));

    [Fact]
    public async Task A_new_role_is_added_for_an_account_type()
    {
        var page = Render<Roles>();
        page.WaitForAssertion(() => Assert.Equal(5, page.FindAll("tbody tr").Count));

        await page.ClickOn("button.btn-success");
        // The wait makes sure all four options are rendered before value 1 is chosen.
        page.WaitForAssertion(() => Assert.Equal(4, page.FindAll(".modal select option").Count));
        await page.ChangeOn(".modal input", "Claims Adjuster");
        await page.ChangeOn(".modal select", "1");
        await page.ClickOn(".modal button[type=submit]");

        page.WaitForAssertion(() => Assert.Equal(6, page.FindAll("tbody tr").Count));
        // Account type 1 is shown by name in brackets after the role name.
        Assert.Contains("Claims Adjuster (Employee)", Row(page, "Claims Adjuster").TextContent);
        Assert.Empty(page.FindAll(".modal"));
        var role = Store.Read(() => Store.Roles.Single(r => r.RoleName == "Claims Adjuster"));
        Assert.Equal(1, role.AccountTypeId);
    }

    [Fact]
    public async Task A_roles_permissions_are_changed_in_the_edit_modal()
    {
        var page = Render<Roles>();
        page.WaitForAssertion(() => Assert.Equal(5, page.FindAll("tbody tr").Count));

        await page.On(() => Row(page, "Underwriter").QuerySelector("button")!, e => e.ClickAsync(new()));
        // Checkbox ids are permission ids; the role starts with 2 ticked and 1 not ticked.
        page.WaitForAssertion(() => Assert.True(page.Find(".modal input[id='2']").HasAttribute("checked")));
        Assert.False(page.Find(".modal input[id='1']").HasAttribute("checked"));
        await page.ChangeOn(".modal input[id='1']", true);
        await page.ChangeOn(".modal input[id='6']", false);
        // The last footer button is the one that saves.
        await page.On(() => page.FindAll(".modal-footer button").Last(), e => e.ClickAsync(new()));

        page.WaitForAssertion(() => Assert.Contains("ManageEmployees, ViewPulse", Row(page, "Underwriter").TextContent));
        // Order() makes the check independent of the order in which the store keeps the ids; the
        // row lists the names of ids 1 and 2 joined with a comma.
        Assert.Equal([1, 2], Store.Read(() => Store.Roles.Single(r => r.RoleId == 2)).PermissionIds.Order());
    }

    IRenderedComponent<Permissions> OpenPermissions()
    {
        var page = Render<Permissions>();
        page.WaitForAssertion(() => Assert.Equal(9, page.FindAll("tbody tr").Count));
        return page;
    }

    [Fact]
    public async Task A_new_permission_is_added()
    {
        var page = OpenPermissions();

        await page.ClickOn("button.btn-success");
        page.WaitForAssertion(() => Assert.Equal(4, page.FindAll(".modal select option").Count));
        await page.ChangeOn(".modal input[type=text]", "ApproveClaims");
        await page.ChangeOn(".modal select", "1");
        // The description text area is filled through an input event, while the name and account
        // type use change events.
        await page.InputOn("#newDescriptionTextArea", "Can approve claims");
        await page.ClickOn(".modal button[type=submit]");

        page.WaitForAssertion(() => Assert.Equal(10, page.FindAll("tbody tr").Count));
        Assert.Contains("Can approve claims", Row(page, "ApproveClaims").TextContent);
        var saved = Store.Read(() => Store.Permissions.Single(p => p.PermissionName == "ApproveClaims"));
        Assert.Equal("Can approve claims", saved.GrantedDescription);
        // The account type "1" chosen in the select is stored as AccountTypeId 1 on the saved
        // permission.
        Assert.Equal(1, saved.AccountType.AccountTypeId);
    }

    [Fact]
    public async Task A_permission_is_edited()
    {
        var page = OpenPermissions();

        await page.On(() => Row(page, "ViewQuotes").QuerySelector("button")!, e => e.ClickAsync(new()));
        page.WaitForAssertion(() => Assert.Equal("ViewQuotes", page.Find(".modal input[type=text]").GetAttribute("value")));
        await page.ChangeOn(".modal input[type=text]", "ViewAllQuotes");
        await page.InputOn("#editDescriptionTextArea", "Can view every quote");
        await page.ClickOn(".modal button[type=submit]");

        page.WaitForAssertion(() => Assert.Contains("Can view every quote", Row(page, "ViewAllQuotes").TextContent));
        var saved = Store.Read(() => Store.Permissions.Single(p => p.PermissionId == 8));
        Assert.Equal("ViewAllQuotes", saved.PermissionName);
        Assert.Equal("Can view every quote", saved.GrantedDescription);
        // Permission 8 keeps account type 2 because the edit changed only the name and the
        // description.
        Assert.Equal(2, saved.AccountType.AccountTypeId);
    }

    [Fact]
    public async Task A_failed_permission_save_gives_the_save_button_back()
    {
        // A clone of permission 8 gives the store two records with the same id and gives the page
        // ten rows; the test expects saving that id to fail.
        Store.Do(() => { Store.Permissions.Add(PolicyTracker.Service.Store.Clone(Store.Permissions.Single(p => p.PermissionId == 8))); return true; });
        var page = Render<Permissions>();
        page.WaitForAssertion(() => Assert.Equal(10, page.FindAll("tbody tr").Count));

        await page.On(() => Row(page, "ViewQuotes").QuerySelector("button")!, e => e.ClickAsync(new()));
        page.WaitForAssertion(() => Assert.Equal("ViewQuotes", page.Find(".modal input[type=text]").GetAttribute("value")));
        await page.ClickOn(".modal button[type=submit]");
        // The modal closes even after the failed save; reopening it has to show the plain Save
        // label again.
        page.WaitForAssertion(() => Assert.Empty(page.FindAll(".modal")));

        await page.On(() => Row(page, "ViewQuotes").QuerySelector("button")!, e => e.ClickAsync(new()));
        page.WaitForAssertion(() => Assert.Equal("Save", page.Find(".modal button[type=submit]").TextContent.Trim()));
    }

    [Fact]
    public async Task The_permission_search_matches_name_description_and_account_type()
    {
        var page = OpenPermissions();

        await page.InputOn("input[type=search]", "pulse");
        // A search for pulse matches two rows, one of them through the name RemoveFromPulse.
        page.WaitForAssertion(() => Assert.Equal(2, page.FindAll("tbody tr").Count));
        Assert.Contains("RemoveFromPulse", page.Find("tbody").TextContent);

        await page.InputOn("input[type=search]", "agent");
        // Children[1] is the second cell, which holds the permission name; both matches come back
        // in table order.
        page.WaitForAssertion(() => Assert.Equal(["SubmitApplications", "ViewQuotes"],
            page.FindAll("tbody tr").Select(r => r.Children[1].TextContent)));
    }
}
