/*
 * Renders the employee settings pages against the test data store and checks what they show and
 * what they save back. Store.Read reads the store after the page acts, so assertions check
 * persisted values rather than the markup. The list test filters by last name. The options test
 * edits one text field and the DCAT group. The edits test changes roles, queues and power reports
 * in separate dialogs and then reopens each dialog to confirm its checkboxes match what was saved.
 */
using Bunit;
using PolicyTrackerBlazor.Client.Pages;

namespace PolicyTracker.Tests;

public class EmployeeTests : PageTest
{
    static readonly Guid Emery = Guid.Parse("aaaaaaaa-0000-0000-0000-000000000002");
    static readonly Guid Jordan = Guid.Parse("aaaaaaaa-0000-0000-0000-000000000003");
    static readonly Guid Sam = Guid.Parse("aaaaaaaa-0000-0000-0000-000000000004");

    [Fact]
    public async Task The_employee_list_shows_the_active_employees_and_searches_by_last_name()
    {
        var page = Render<EmployeeSettings>();
        // Four rows are shown, and Riley Chen is not among them.
        page.WaitForAssertion(() => Assert.Equal(4, page.FindAll("tbody tr").Count));
        Assert.DoesNotContain("Riley Chen", page.Markup);

        // Upper-case "PAT" still matches Sam Patel, so the last-name search ignores case.
        await page.InputOn("#employeeSearch", "PAT");

        var row = Assert.Single(page.FindAll("tbody tr"));
        // Each row's id is "employee-" followed by the employee's guid, which lets tests target
        // one employee.
        Assert.Equal($"employee-{Sam}", row.Id);
        Assert.Contains("Sam Patel", row.TextContent);
    }

    [Fact]
    public async Task Employee_options_save_an_edited_field()
    {
        var page = Render<EmployeeOptions>(p => p.Add(x => x.employeeGuid, Jordan));
        // Waiting for the phone value in the fourth text input, index 3, ensures the employee has
        // loaded before any edit.
        page.WaitForAssertion(() => Assert.Equal("555-0103", page.FindAll("#employeesTable input[type=text]")[3].GetAttribute("value")));

        Assert.Equal("3", page.Find("#employeeDcatGroup").GetAttribute("value"));

        await page.On(() => page.FindAll("#employeesTable input[type=text]")[3], e => e.ChangeAsync("555-0199"));
        await page.ChangeOn("#employeeDcatGroup", "2");
        await page.On(() => page.FindAll("button").First(b => b.TextContent == "Save Changes"), e => e.ClickAsync(new()));

        // Success is judged by the modal becoming visible and by its text as the page writes it.
        page.WaitForAssertion(() => Assert.Contains("display: block", page.Find(".modal").GetAttribute("style")));
        Assert.Contains("Sucessfully Edited", page.Find(".modal").TextContent);
        var saved = Store.Read(() => Store.Employees.Single(e => e.EmployeeGuid == Jordan));
        Assert.Equal("555-0199", saved.Phone);
        // The unchanged last name shows the save kept the fields that were not edited.
        Assert.Equal("Lee", saved.LastName);
        Assert.Equal(2, saved.DcatReviewGroupId);
    }

    [Fact]
    public async Task Employee_edits_save_the_checked_roles_queues_and_power_reports()
    {
        var page = Render<EmployeeEdits>(p => p.Add(x => x.AccountGuid, Emery));
        page.WaitForAssertion(() => Assert.Equal("Emery Employee", page.Find("#employeeName").TextContent));

        // Opens one dialog, sets each listed checkbox, saves, and expects no modal to remain
        // afterwards.
        async Task Save(string open, string save, params (string Box, bool Checked)[] changes)
        {
            await page.ClickOn(open);
            foreach (var (box, isChecked) in changes) await page.ChangeOn(box, isChecked);
            await page.ClickOn(save);
            Assert.Empty(page.FindAll(".modal"));
        }

        await Save("#setRoles", "#saveRoles", ("#role-1", true), ("#role-2", false));
        await Save("#setQueues", "#saveQueues", ("#queue-99000000-0000-0000-0000-000000000003", true));
        await Save("#setPowerReportPermissions", "#savePowerReportPermissions",
            ("#report-88000000-0000-0000-0000-000000000002", false), ("#report-88000000-0000-0000-0000-000000000004", true));

        var account = Store.Read(() => Store.Accounts.Single(a => a.AccountGuid == Emery));
        Assert.Equal([1], account.RoleIds);
        // Queue 1 was never touched, yet it remains alongside the newly checked queue 3, so saving
        // adds to the existing queues; the list is sorted before comparing because its stored
        // order is not fixed.
        Assert.Equal([Guid.Parse("99000000-0000-0000-0000-000000000001"), Guid.Parse("99000000-0000-0000-0000-000000000003")], account.QueueGuids.Order());
        // Unchecking report 2 and checking report 4 leaves only report 4.
        Assert.Equal([Guid.Parse("88000000-0000-0000-0000-000000000004")], account.PowerReportGuids);

        // Each dialog is reopened to confirm the saved choice is checked and the dropped or
        // untouched one is not; Cancel closes it again without saving.
        foreach (var (open, on, off) in new[] { ("#setRoles", "#role-1", "#role-2"),
            ("#setQueues", "#queue-99000000-0000-0000-0000-000000000003", "#queue-99000000-0000-0000-0000-000000000002"),
            ("#setPowerReportPermissions", "#report-88000000-0000-0000-0000-000000000004", "#report-88000000-0000-0000-0000-000000000002") })
        {
            await page.ClickOn(open);
            Assert.True(page.Find(on).HasAttribute("checked"));
            Assert.False(page.Find(off).HasAttribute("checked"));
            await page.ClickOn("#modalCancel");
        }
    }
}
