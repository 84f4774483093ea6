/*
 * Signs in as the employee and checks the personal Pulse dashboard. The accounts table must list
 * two accounts in order, each row id being account- plus the account GUID and each name linking to
 * /Pulse/Details/{guid}. The review table must hold a single account, and one other seeded account
 * must appear nowhere in the markup.
 */
using Bunit;
using PolicyTrackerBlazor.Client.Pages.Pulse;

namespace PolicyTracker.Tests;

public class MyDashboardTests : PageTest
{
    [Fact]
    public async Task My_dashboard_lists_the_signed_in_users_accounts_with_links_to_their_details()
    {
        await SignIn(EmployeeEmail, EmployeePassword);

        var page = Render<MyDashboard>();

        page.WaitForAssertion(() => page.Find("#myAccounts"));
        Assert.Equal(["account-c5000000-0000-0000-0000-000000000003", "account-c5000000-0000-0000-0000-000000000005"],
            page.FindAll("#myAccounts tbody tr").Select(r => r.Id));
        var link = page.Find("#account-c5000000-0000-0000-0000-000000000003 a");
        Assert.Equal("Northwind Logistics", link.TextContent);
        Assert.Equal("/Pulse/Details/c5000000-0000-0000-0000-000000000003", link.GetAttribute("href"));
        var review = Assert.Single(page.FindAll("#requireReview tbody tr"));
        Assert.Equal("/Pulse/Details/c5000000-0000-0000-0000-000000000004", review.QuerySelector("a")!.GetAttribute("href"));
        Assert.DoesNotContain("Harbor Bakery", page.Markup);
    }
}
