/*
 * Checks where the login redirect sends the user from a given address. The current path and query
 * are escaped into returnUrl, except on the login or logout pages, where no new return address is
 * built and any existing returnUrl is kept.
 */
using Bunit;
using Bunit.TestDoubles;
using Microsoft.Extensions.DependencyInjection;
using PolicyTrackerBlazor.Client.Pages;

namespace PolicyTracker.Tests;

public class RedirectToLoginTests : PageTest
{
    [Theory]
    [InlineData("/Pulse/Details/AB12?Tab=Notes", "login?returnUrl=%2FPulse%2FDetails%2FAB12%3FTab%3DNotes")]
    [InlineData("/login", "login")]
    [InlineData("/Logout", "login")]
    [InlineData("/login?returnUrl=%2FSettings", "login?returnUrl=%2FSettings")]
    public void The_login_address_brings_the_user_back_but_never_to_a_sign_in_page(string from, string to)
    {
        var navigation = Services.GetRequiredService<BunitNavigationManager>();
        navigation.NavigateTo(from);

        Render<RedirectToLogin>();

        // The fake navigation manager resolves relative addresses against the test host's base
        // address, so the expected value is that base plus the relative login address.
        Assert.Equal("http://localhost/" + to, navigation.Uri);
    }
}
