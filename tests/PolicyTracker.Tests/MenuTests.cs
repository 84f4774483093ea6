/*
 * Signs in as the admin and then as the employee, and checks that the top navbar and the sidebar
 * each list exactly the expected hrefs. Joining them with spaces makes both the order and the
 * count part of the comparison.
 */
using Bunit;
using PolicyTrackerBlazor.Client.Shared;

namespace PolicyTracker.Tests;

public class MenuTests : PageTest
{
    [Theory]
    [InlineData(AdminEmail, AdminPassword, "/Pulse /Settings /Poker /AdminMain /PlanningPokerAdmin")]
    [InlineData(EmployeeEmail, EmployeePassword, "/Pulse/MyDashboard /Settings /Poker /AdminMain")]
    public async Task Both_menus_show_the_links_the_account_may_use(string email, string password, string links)
    {
        await SignIn(email, password);

        var menu = Render<NavMenu>();

        Assert.Equal(links, string.Join(" ", menu.FindAll("ul.navbar-nav a[href]").Select(a => a.GetAttribute("href"))));
        Assert.Equal(links, string.Join(" ", menu.FindAll(".sidebar a[href]").Select(a => a.GetAttribute("href"))));
    }
}
