/*
 * A page loads every power report on initialisation, passing Guid.Empty as the account. It holds
 * them in EmployeeReportPermissions for display. HandleSubmit sends nothing and only asks for a
 * re-render.
 */
using Microsoft.AspNetCore.Components;
using PolicyTrackerBlazor.Client.Managers;
using ZenvotraApi.Shared.Reports;
using ZenvotraComponentLibraryEx.Services;

namespace PolicyTrackerBlazor.Client.Pages
{
    public class EmployeeReportPermissionEditorBase : ComponentBase
    {
        public Guid powerReportGuid { get; set; }

        [Inject]
        private NavigationManager NavigationManager { get; set; }
        [Inject]
        protected ToastService? ToastService { get; set; }
        [Inject]
        public PowerReportManager PowerReportManager { get; set; } = null!;
        public List<PowerReport> EmployeeReportPermissions { get; set; } = new List<PowerReport>();

        protected override async Task OnInitializedAsync()
        {
            // Guid.Empty stands in place of a specific employee account here.
            EmployeeReportPermissions = await PowerReportManager.GetAllPowerReports(Guid.Empty);
            await base.OnInitializedAsync();
            StateHasChanged();
        }

        public async Task HandleSubmit()
        {
            StateHasChanged();
        }

    }
}
