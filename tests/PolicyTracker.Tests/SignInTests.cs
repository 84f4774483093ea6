/*
 * Signs in through the login form. A good admin pair must set the current user and follow the
 * returnUrl, while a wrong password must leave no user and show the refusal message.
 */
using Bunit;
using Bunit.TestDoubles;
using Microsoft.Extensions.DependencyInjection;
using PolicyTrackerBlazor.Client.Pages;

namespace PolicyTracker.Tests;

public class SignInTests : PageTest
{
    [Fact]
    public async Task Signing_in_keeps_the_user_and_returns_to_the_requested_page()
    {
        var navigation = Services.GetRequiredService<BunitNavigationManager>();
        // %2F decodes to a slash, so a successful sign-in is expected to end on /settings.
        navigation.NavigateTo("login?returnUrl=%2Fsettings");
        var page = Render<Login>();

        await page.ChangeOn("#email", AdminEmail);
        await page.ChangeOn("#password", AdminPassword);
        await page.SubmitOn("form");

        page.WaitForAssertion(() => Assert.EndsWith("/settings", navigation.Uri));
        Assert.Equal("Avery", UserAuth.CurrentUser.FirstName);
    }

    [Fact]
    public async Task A_wrong_password_is_refused_with_a_message()
    {
        var page = Render<Login>();

        await page.ChangeOn("#email", AdminEmail);
        await page.ChangeOn("#password", "wrong");
        await page.SubmitOn("form");

        // The submit button losing its disabled attribute shows that the sign-in attempt has
        // finished, so the checks below see its result.
        page.WaitForAssertion(() => Assert.Null(page.Find("button[type=submit]").GetAttribute("disabled")));
        Assert.Contains("Password/email pair not valid.", page.Markup);
        Assert.Null(UserAuth.CurrentUser);
    }
}
