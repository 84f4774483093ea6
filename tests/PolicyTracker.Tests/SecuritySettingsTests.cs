/*
 * Tests the security settings page for one employee. Each test signs in, renders the page for an
 * employee Guid, waits for the heading to show the name, and presses buttons by their visible
 * text. It then checks the account record read back from the store, or the result of signing in.
 */
using Bunit;
using PolicyTracker.Service;
using PolicyTrackerBlazor.Client.Pages;
using ZenvotraComponentLibraryEx.Shared;

namespace PolicyTracker.Tests;

public class SecuritySettingsTests : PageTest
{
    private static readonly Guid Emery = Guid.Parse("aaaaaaaa-0000-0000-0000-000000000002");
    private static readonly Guid Jordan = Guid.Parse("aaaaaaaa-0000-0000-0000-000000000003");

    private async Task<IRenderedComponent<SecuritySettings>> Open(Guid employeeGuid)
    {
        await SignIn();
        var page = Render<SecuritySettings>(p => p.Add(x => x.employeeGuid, employeeGuid));
        // The name shows in the render after both the employee and the account have loaded.
        page.WaitForAssertion(() => Assert.NotEmpty(page.Find("h5").TextContent));
        return page;
    }

    private static Task Press(IRenderedComponent<SecuritySettings> page, string text) =>
        page.ClickOn(() => page.FindAll("button").First(b => b.TextContent.Trim() == text));

    private AccountRec Account(Guid guid) => Store.Read(() => Store.Acct(guid));

    [Fact]
    public async Task A_new_password_replaces_the_old_one_for_signing_in()
    {
        var page = await Open(Emery);

        await Press(page, "Set Password");
        await page.ChangeOn("#newSetPassword", "Fresh#2026");
        await Press(page, "Save");

        // A modal that switches to display: block is the sign that the save finished, so the
        // sign-ins below run only after it.
        page.WaitForAssertion(() => Assert.Contains("display: block", page.Find(".modal-body span").Closest(".modal").GetAttribute("style")));
        await SignIn(EmployeeEmail, EmployeePassword);
        // The old password must no longer sign anyone in, and the new one must sign in the same
        // employee.
        Assert.Null(UserAuth.CurrentUser);
        await SignIn(EmployeeEmail, "Fresh#2026");
        Assert.Equal("Emery", UserAuth.CurrentUser.FirstName);
    }

    [Theory]
    [InlineData("Admin Password for Debugging", "#debugPassword", "Set Debug Password")]
    [InlineData("Admin Password for Demoing", "#demoPassword", "Set Demo Password")]
    public async Task The_admin_passwords_are_saved(string open, string field, string save)
    {
        var page = await Open(Emery);

        await Press(page, open);
        await page.ChangeOn(() => page.Find(field), "Debug#Demo1");
        await Press(page, save);

        page.WaitForAssertion(() => Assert.Equal("Debug#Demo1", Account(Emery).AdminPassword));
        // Both admin passwords are checked against the same AdminPassword field, and the normal
        // password must stay as it was.
        Assert.Equal(EmployeePassword, Account(Emery).Password);
    }

    [Theory]
    [InlineData("aaaaaaaa-0000-0000-0000-000000000002", "turned off. Turn it On?", true, "Two Factor Authentication is now Active!")]
    [InlineData("aaaaaaaa-0000-0000-0000-000000000003", "turned on. Turn it Off?", false, "Two Factor Authentication is now Inactive!")]
    public async Task Two_factor_is_turned_the_other_way(string guid, string question, bool nowOn, string toast)
    {
        var account = Guid.Parse(guid);
        // The toast host is rendered before the page so it is in place when the page raises its
        // message.
        var toasts = Render<Toast>();
        var page = await Open(account);

        await Press(page, "Enable/Disable Two Factor Authentication");
        // The question reflects the current setting: the first account starts with two factor off,
        // and the second starts with it on.
        Assert.Contains(question, page.Markup);
        await Press(page, "Yes");

        toasts.WaitForAssertion(() => Assert.Contains(toast, toasts.Markup));
        Assert.Equal(nowOn, Account(account).UseTwoFactorAuthentication);
    }
}
