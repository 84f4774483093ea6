/*
 * Drives the whole app and the navigation menu through bUnit's navigation manager. A signed-out
 * visit to a protected page must land on the login form with the original path kept as returnUrl.
 * Signing out from the menu must clear the in-memory user, remove "userjson" from localStorage and
 * return to /login.
 */
using Bunit;
using Bunit.TestDoubles;
using Microsoft.Extensions.DependencyInjection;
using PolicyTrackerBlazor.Client;
using PolicyTrackerBlazor.Client.Shared;

namespace PolicyTracker.Tests;

public class AuthTests : PageTest
{
    [Fact]
    public void A_protected_page_sends_a_signed_out_user_to_sign_in_with_the_way_back()
    {
        var navigation = Services.GetRequiredService<BunitNavigationManager>();
        navigation.NavigateTo("/Settings");

        var app = Render<App>();

        // The way back is URL-encoded, so "/Settings" appears as "%2FSettings" in the query
        // string.
        app.WaitForAssertion(() => Assert.Equal("http://localhost/login?returnUrl=%2FSettings", navigation.Uri));
        app.WaitForAssertion(() => Assert.NotNull(app.Find("#email")));
    }

    [Fact]
    public async Task Signing_out_forgets_the_user_and_goes_to_sign_in()
    {
        await SignIn();
        var navigation = Services.GetRequiredService<BunitNavigationManager>();
        var menu = Render<NavMenu>();

        // The link is found by its trimmed text because the menu has several nav-link anchors.
        await menu.ClickOn(() => menu.FindAll("a.nav-link").Single(a => a.TextContent.Trim() == "Sign Out"));

        menu.WaitForAssertion(() => Assert.Equal("http://localhost/login", navigation.Uri));
        Assert.Null(UserAuth.CurrentUser);
        // The removed key must be "userjson", the key under which the signed-in user is stored.
        Assert.Equal("userjson", JSInterop.VerifyInvoke("localStorage.removeItem").Arguments[0]);
    }
}
