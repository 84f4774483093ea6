/*
 * Checks that the settings form posts the browser push subscription for the signed-in account, and
 * that it posts nothing when no subscription has been handed to the page.
 */
using Bunit;
using PolicyTrackerBlazor.Client.Pages;

namespace PolicyTracker.Tests;

public class SettingsTests : PageTest
{
    [Fact]
    public async Task The_browser_subscription_is_saved_for_the_signed_in_account()
    {
        await SignIn(EmployeeEmail, EmployeePassword);
        var page = Render<Settings>();

        // InvokeAsync runs the call on the renderer's dispatcher, standing in for the browser
        // passing its subscription endpoint and keys to the page.
        await page.InvokeAsync(() => page.Instance.UpdateSubscriptionModel("https://push.example/e1", "key-p256dh", "secret-auth"));
        await page.SubmitOn("form");

        page.WaitForAssertion(() =>
        {
            var saved = Assert.Single(Store.Read(() => Store.Subscriptions));
            Assert.Equal(UserAuth.CurrentUser.AccountGuid, saved.AccountGuid);
            Assert.Equal(("https://push.example/e1", "key-p256dh", "secret-auth"), (saved.Endpoint, saved.P256dh, saved.Auth));
        });
    }

    [Fact]
    public async Task Subscribe_with_no_browser_subscription_posts_nothing()
    {
        await SignIn(EmployeeEmail, EmployeePassword);
        var page = Render<Settings>();

        await page.SubmitOn("form");

        Assert.Empty(Store.Read(() => Store.Subscriptions));
    }
}
