/*
 * Fetches the signed-in user's accounts by their AccountGuid and splits them into two lists.
 * MyDashboard holds rows whose sub-status is not 6, and RequireReviewList holds rows with
 * sub-status 6. The conditions are complementary, so each account lands in exactly one list.
 */
using BlazorStrap.V5;
using PolicyTrackerBlazor.Client.Shared;
using PolicyTrackerBlazor.Shared.Models;
using ZenvotraApi.Shared;
using ZenvotraApi.Shared.Pulse;
using ZenvotraTools.StringUtilities;

namespace PolicyTrackerBlazor.Client.Pages.Pulse;

public class MyDashboardBase : PolicyTrackerBlazorComponentBase
{
    public List<PulseMyAccount> MyDashboard { get; set; }
    public List<PulseMyAccount> RequireReviewList { get; set; }

    protected override async Task OnInitializedAsync()
    {
        var accountList = await GetMyDashboard(UserAuth.CurrentUser.AccountGuid);
        // ToList always returns a list, so both lists end up non-null, and an empty result from
        // the API gives two empty lists.
        MyDashboard = accountList.Where(a => a.UnderwriterSubStatusId != 6).ToList() ?? new List<PulseMyAccount>();
        RequireReviewList = accountList.Where(a => a.UnderwriterSubStatusId == 6).ToList() ?? new List<PulseMyAccount>();
        await base.OnInitializedAsync();
    }

    private async Task<IEnumerable<PulseMyAccount>> GetMyDashboard(Guid employeeGuid)
    {
        // The employee GUID is sent as the employeeGuid query parameter.
        var apiActionQB = new QueryStringBuilder("/Pulse/GetMyAccounts")
            .Add(nameof(employeeGuid), employeeGuid);
        return await new PolicyTrackerBlazorApiBase(HttpClient).GetAsync<IEnumerable<PulseMyAccount>>(apiActionQB.ToString(), UserAuth?.CurrentUser?.JwtToken);
    }
}
