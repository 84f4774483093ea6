/*
 * Tests the team pages. The team list starts with three teams and is changed through add, rename
 * and delete modals, while the membership page edits one team's members through checkboxes. Rows
 * and checkboxes are found by ids built from team and employee Guids, and each change is checked
 * in both the markup and the store.
 */
using Bunit;
using PolicyTrackerBlazor.Client.Pages;

namespace PolicyTracker.Tests;

public class TeamTests : PageTest
{
    static readonly Guid UnderwritingEast = Guid.Parse("7ea70000-0000-0000-0000-000000000001");
    static readonly Guid PlatformTeam = Guid.Parse("7ea70000-0000-0000-0000-000000000002");
    static readonly Guid RenewalsSquad = Guid.Parse("7ea70000-0000-0000-0000-000000000003");
    static readonly Guid Emery = Guid.Parse("aaaaaaaa-0000-0000-0000-000000000002");
    static readonly Guid Sam = Guid.Parse("aaaaaaaa-0000-0000-0000-000000000004");

    IRenderedComponent<TeamSettings> Open()
    {
        var page = Render<TeamSettings>();
        page.WaitForAssertion(() => Assert.Equal(3, page.FindAll("tbody tr").Count));
        return page;
    }

    /// <summary>
    /// Modals are hidden by their style rather than removed, so a closed modal is one whose style
    /// contains display: none.
    /// </summary>
    static void WaitClosed(IRenderedComponent<TeamSettings> page, string modal) =>
        page.WaitForAssertion(() => Assert.Contains("display: none", page.Find(modal).GetAttribute("style")));

    [Fact]
    public async Task A_new_team_is_added_and_listed()
    {
        var page = Open();

        await page.ClickOn("#newTeam");
        await page.ChangeOn("#newTeamName", "Claims Team");
        await page.ClickOn("#saveNewTeam");

        WaitClosed(page, "#addTeamModal");
        var team = Store.Read(() => Store.Teams.Single(t => t.TeamName == "Claims Team"));
        // The new team's Guid is only known after saving, so it is read from the store to find the
        // team's row.
        Assert.Contains("Claims Team", page.Find($"#team-{team.TeamGuid}").TextContent);
    }

    [Fact]
    public async Task A_team_is_renamed()
    {
        var page = Open();

        await page.ClickOn($"#team-{PlatformTeam} .rename-team");
        // The rename field opens filled with the current name.
        Assert.Equal("Platform Team", page.Find("#editTeamName").GetAttribute("value"));
        await page.ChangeOn("#editTeamName", "Platform Guild");
        await page.ClickOn("#saveTeamName");

        WaitClosed(page, "#editTeamModal");
        Assert.Equal("Platform Guild", Store.Read(() => Store.Teams.Single(t => t.TeamGuid == PlatformTeam)).TeamName);
        Assert.Contains("Platform Guild", page.Find($"#team-{PlatformTeam}").TextContent);
    }

    [Fact]
    public async Task A_team_is_deleted_and_left_by_its_members()
    {
        var page = Open();

        await page.ClickOn($"#team-{RenewalsSquad} .delete-team");
        Assert.Equal("Renewals Squad", page.Find("#teamToDelete").TextContent);
        await page.ClickOn("#confirmDeleteTeam");

        WaitClosed(page, "#deleteTeamModal");
        Assert.Empty(page.FindAll($"#team-{RenewalsSquad}"));
        Assert.DoesNotContain(Store.Read(() => Store.Teams), t => t.TeamGuid == RenewalsSquad);
        // The member seeded in the deleted team belongs to no other team, so deleting it leaves
        // that member with an empty team list.
        Assert.Empty(Store.Read(() => Store.Employees.Single(e => e.EmployeeGuid == Sam)).TeamGuidList);
    }

    [Fact]
    public async Task Members_are_added_and_removed_through_the_membership_modal()
    {
        var page = Render<TeamMembersSettings>(p => p.Add(x => x.TeamGuid, UnderwritingEast));
        // The wait ends once the seeded member's row appears, which means the team and its members
        // have loaded.
        page.WaitForAssertion(() => page.Find($"#member-{Emery}"));
        Assert.Equal("Underwriting East", page.Find("#teamName").TextContent);

        await page.ClickOn("#editMembership");
        // A ticked checkbox marks a current member; the test adds one employee and removes another
        // before saving.
        Assert.True(page.Find($"#employee-{Emery}").HasAttribute("checked"));
        await page.ChangeOn($"#employee-{Sam}", true);
        await page.ChangeOn($"#employee-{Emery}", false);
        await page.ClickOn("#saveMembership");

        page.WaitForAssertion(() => Assert.Contains("display: none", page.Find("#editMembershipModal").GetAttribute("style")));
        Assert.Contains("Sam Patel", page.Find($"#member-{Sam}").TextContent);
        Assert.Empty(page.FindAll($"#member-{Emery}"));
        var employees = Store.Read(() => Store.Employees);
        // Membership is stored on each employee as a list of team Guids, so the change shows on
        // both employees' lists.
        Assert.Contains(UnderwritingEast, employees.Single(e => e.EmployeeGuid == Sam).TeamGuidList);
        Assert.DoesNotContain(UnderwritingEast, employees.Single(e => e.EmployeeGuid == Emery).TeamGuidList);
    }
}
