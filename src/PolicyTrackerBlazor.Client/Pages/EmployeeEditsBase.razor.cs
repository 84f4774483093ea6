/*
 * A base for an employee edit page loads the employee for AccountGuid when the page initialises.
 * It then opens one modal for editing roles, shared queues or power-report permissions. ShowModal
 * sets IsVisible and ButtonName and fetches the chosen list for the account. The matching Update
 * method sends only the checked items back through its manager and closes the modal. Each Update
 * method filters the list that ShowModal loaded, so it has to be called after the matching
 * ShowModal. Before that, the list is still empty.
 */
using Microsoft.AspNetCore.Components;
using PolicyTrackerBlazor.Client.Managers;
using PolicyTrackerBlazor.Client.Shared;
using ZenvotraApi.Shared;
using ZenvotraApi.Shared.Auth;
using ZenvotraApi.Shared.Reports;
using ZenvotraApi.Shared.Task;
using ZenvotraComponentLibraryEx.Services;

namespace PolicyTrackerBlazor.Client.Pages
{
    public class EmployeeEditsBase : PolicyTrackerBlazorComponentBase
    {
        [Inject]
        protected ToastService? ToastService { get; set; }
        public bool Loading { get; set; }
        public string? ButtonName { get; set; }
        public Employee? Employee { get; set; } = null!;
        [Inject]
        public EmployeeManager EmployeeManager { get; set; } = null!;
        [Parameter]
        public Guid AccountGuid { get; set; }
        public bool IsVisible { get; set; }
        [Inject]
        public QueueManager QueueManager { get; set; } = null!;
        [Inject]
        public PowerReportManager PowerReportManager { get; set; } = null!;
        [Inject]
        public RoleManager RoleManager { get; set; } = null!;
        public List<Role> Roles = new List<Role>();
        public List<Queue> Queues { get; set; } = new List<Queue>();
        public List<PowerReport> PowerReportPermissions { get; set; } = new List<PowerReport>();

        protected override async Task OnInitializedAsync()
        {
            // Loading is cleared before the employee fetch starts, so it does not stay set while
            // that request is pending.
            Loading = false;
            Employee = await EmployeeManager.GetEmployeeForAdminEditor(AccountGuid);
            await base.OnInitializedAsync();
        }

        /// <summary>
        /// button chooses which list to load, and ButtonName records which modal was asked for. Any
        /// other value still opens the modal but loads nothing.
        /// </summary>
        public async Task ShowModal(string button)
        {
            IsVisible = true;
            ButtonName = button;

            switch (button)
            {
                case "setRoles":
                    // Each opening replaces the whole list, so checkboxes left unsaved from an
                    // earlier opening are discarded.
                    Roles = await RoleManager.GetAllRoles(AccountGuid);
                    break;
                case "setQueues":
                    Queues = await QueueManager.GetAllSharedQueues(AccountGuid);
                    break;
                case "setPowerReportPermissions":
                    PowerReportPermissions = await PowerReportManager.GetAllPowerReports(AccountGuid);
                    break;
            }

            // Re-renders after the awaited fetch, so the modal shows the list just loaded.
            StateHasChanged();
        }

        public void Hide()
        {
            IsVisible = false;
            StateHasChanged();
        }

        public async Task UpdateEmployeeRoles(Guid accountGuid)
        {
            // Only items with IsChecked set are sent. The target account is the caller's argument
            // rather than AccountGuid.
            var checkedRoles = Roles.Where(q => q.IsChecked).ToList();

            await RoleManager.UpdateSelectedRoles(checkedRoles, accountGuid);
            // The modal closes only after the update call returns. If that call throws, these
            // lines never run and the modal stays open.
            IsVisible = false;
            StateHasChanged();

        }

        public async Task UpdateEmployeeQueues(Guid accountGuid)
        {
            // Queue exposes its flag as lowercase isChecked, unlike Role and PowerReport.
            var queueList = Queues.Where(q => q.isChecked).ToList();

            await QueueManager.UpdateSelectedQueues(queueList, accountGuid);
            IsVisible = false;
            StateHasChanged();
        }

        public async Task UpdateEmployeePowerReportPermissions(Guid accountGuid)
        {
            var checkedPowerReports = PowerReportPermissions.Where(q => q.IsChecked).ToList();

            await PowerReportManager.UpdateSelectedPowerReports(checkedPowerReports, accountGuid);
            IsVisible = false;
            StateHasChanged();
        }


    }
}
