/*
 * Fetches every dashboard row once, moves rows with sub-status 6 into RequireReviewList, builds
 * sorted distinct broker and program choices, and creates date bands relative to today.
 * FilteredDashboard is rebuilt from Dashboard by FilterList each time the search text, broker or
 * program changes. LoadBandDetails selects one band's rows from either list and opens the
 * BandDetails modal with them.
 */
using BlazorStrap.V5;
using Microsoft.AspNetCore.Components;
using PolicyTrackerBlazor.Client.Shared;
using PolicyTrackerBlazor.Shared.Models;
using ZenvotraApi.Shared;
using ZenvotraApi.Shared.Pulse;
using ZenvotraTools.StringUtilities;
using UtilityParsersStandard;

namespace PolicyTrackerBlazor.Client.Pages.Pulse;

public class IndexBase : PolicyTrackerBlazorComponentBase
{
    public List<DateBand> DateBands { get; set; }
    public BandDetailsModal BandDetails;
    /// <summary>
    /// Starts as an empty array so a render before the fetch completes still has a sequence to
    /// enumerate.
    /// </summary>
    public IEnumerable<PulseDashboard> Dashboard { get; set; } = System.Array.Empty<PulseDashboard>();
    public List<PulseDashboard> FilteredDashboard { get; set; }

    public List<string> BrokersSelectList { get; set; } = new List<string>();
    public List<string> ProgramSelectList { get; set; } = new List<string>();
    public string SelectedProgram { get; set; }
    public string SelectedBroker { get; set; }
    public string SearchText { get; set; }

    public List<PulseDashboard> RequireReviewList { get; set; }

    protected override async Task OnInitializedAsync()
    {
        DataIsLoading = true;
        Dashboard = await GetDashboard();
        FilterList();
        // The review list comes from the full Dashboard, so the broker, program and text filters
        // never affect it.
        RequireReviewList = Dashboard.Where(d => d.UnderwriterSubStatusId == 6).ToList();

        DateBands = LoadBands();
        // Distinct then Order yields each broker once in sorted order; the program list below is
        // built the same way.
        BrokersSelectList = Dashboard.Select(x => x.PrimaryRep).Distinct().Order().ToList();
        ProgramSelectList = Dashboard.Select(x => x.ProgramName).Distinct().Order().ToList();
        DataIsLoading = false;


        await base.OnInitializedAsync();
    }

    public async Task LoadBandDetails(string bandName, int underwriterSubStatusId, int policyStatusId)
    {
        // Sub-status 6 rows exist only in RequireReviewList, because FilterList removes them, so
        // that status is looked up there and ignores the active filters.
        var accountList = underwriterSubStatusId == 6 ? this.RequireReviewList : FilteredDashboard;
        var filteredList = accountList.Where(i => i.DateBandName == bandName && i.UnderwriterSubStatusId == underwriterSubStatusId && i.PolicyStatusId == policyStatusId).ToList();
        await BandDetails.LoadModal(bandName, filteredList);
    }

    private List<DateBand> LoadBands()
    {
        var today = DateTime.Now;
        // Bands are built from midnight today, so the time of day does not shift them; with today
        // as D, "10 Days" spans D+10 to D+29 and "90+ Days" spans D+90 to D+180.
        var todayTime = today.Date;

        return new List<DateBand>(new[]
        {
            new DateBand("-10 Days", Parse.SentinelDate, todayTime.AddDays(9)),
            new DateBand("10 Days", todayTime.AddDays(10), todayTime.AddDays(29)),
            new DateBand("30 Days", todayTime.AddDays(30), todayTime.AddDays(44)),
            new DateBand("45 Days", todayTime.AddDays(45), todayTime.AddDays(59)),
            new DateBand("60 Days", todayTime.AddDays(60), todayTime.AddDays(89)),
            new DateBand("90+ Days", todayTime.AddDays(90), todayTime.AddDays(180))
        });
    }

    private async Task<IEnumerable<PulseDashboard>> GetDashboard()
    {
        var apiActionQB = new QueryStringBuilder("/Pulse/SetUpDashboard");
        return await new PolicyTrackerBlazorApiBase(HttpClient).GetAsync<IEnumerable<PulseDashboard>>(apiActionQB.ToString(), UserAuth?.CurrentUser?.JwtToken);
    }

    public void HandleChange(ChangeEventArgs args)
    {
        // A null event or value becomes an empty string, which turns the text filter off; the
        // broker and program handlers below do the same.
        SearchText = args?.Value?.ToString() ?? "";
        FilterList();
    }

    public void ChangeBroker(ChangeEventArgs args)
    {
        SelectedBroker = args?.Value?.ToString() ?? "";
        FilterList();
    }

    public void ChangeProgram(ChangeEventArgs args)
    {
        SelectedProgram = args?.Value?.ToString() ?? "";
        FilterList();
    }

    /// <summary>
    /// Filters always start from the Dashboard without sub-status 6 accounts, so the broker, program
    /// and text filters combine and each change recomputes from scratch; the first load runs it too.
    /// </summary>
    private void FilterList()
    {
        var isProgramSearch = !string.IsNullOrEmpty(SelectedProgram);
        var isBrokerSearch = !string.IsNullOrEmpty(SelectedBroker);
        var isTextSearch = !string.IsNullOrEmpty(SearchText);

        var result = Dashboard.Where(d => d.UnderwriterSubStatusId != 6);
        if (isBrokerSearch)
        {
            result = result.Where(x => x.PrimaryRep == SelectedBroker);
        }

        if (isProgramSearch)
        {
            result = result.Where(x => x.ProgramName == SelectedProgram);
        }

        if (isTextSearch)
        {
            // The text filter is a case-insensitive substring match on InsuredName under the
            // current culture.
            result = result.Where(x => x.InsuredName.Contains(SearchText, StringComparison.CurrentCultureIgnoreCase));
        }

        // The result is materialized so later reads do not re-run the filter chain.
        FilteredDashboard = result.ToList();
    }
}
