/*
 * An employee options page loads one employee's details and six lookup lists when it initialises.
 * It then clears IsLoading so the form can render. UpdateEmployeeDetails saves the edited
 * employeeDetails and shows a confirmation modal when the save reports success. Closing that
 * modal, or cancelling, navigates back to the EmployeeSettings page.
 */
using Microsoft.AspNetCore.Components;
using PolicyTrackerBlazor.Client.Managers;
using PolicyTrackerBlazor.Client.Shared;
using ZenvotraApi.Shared;

namespace PolicyTrackerBlazor.Client.Pages
{
    public class EmployeeOptionsBase : PolicyTrackerBlazorComponentBase
    {
        public Employee employeeDetails { get; set; }
        [Inject]
        public EmployeeManager EmployeeManager { get; set; }
        [Inject]
        public RenewalHandlingManager RenewalHandlingManager { get; set; }
        [Inject]
        public OfficeManager OfficeManager { get; set; }
        [Inject]
        public PositionManager PositionManager { get; set; }
        [Inject]
        public TimezoneManager TimezoneManager { get; set; }
        [Inject]
        public DcatGroupManager DcatGroupManager { get; set; }

        [Parameter]
        public required Guid employeeGuid { get; set; }
        public bool modalIsVisible { get; set; }

        /// <summary>
        /// Starts true and is cleared only after every load below has finished. If any fetch
        /// throws, it stays true.
        /// </summary>
        public bool IsLoading { get; set; } = true;

        public List<Employee> employees { get; set; } = new List<Employee>();
        public List<Office> offices { get; set; } = new List<Office>();
        public List<EmployeeRenewalHandling> employeeRenewalHandlings { get; set; } = new List<EmployeeRenewalHandling>();
        public List<Position> positions { get; set; } = new List<Position>();
        public List<Timezone> timezones { get; set; } = new List<Timezone>();
        public List<DcatGroup> dcatGroups { get; set; } = new List<DcatGroup>();

        protected override async Task OnInitializedAsync()
        {
            // The seven requests are awaited one after another, so each starts only after the
            // previous one has completed.
            employeeDetails = await EmployeeManager.GetEmployeeForAdminEditor(employeeGuid);
            employees = await EmployeeManager.GetEmployees();
            offices = await OfficeManager.GetOffices();
            employeeRenewalHandlings = await RenewalHandlingManager.GetRenewalHandlings();
            positions = await PositionManager.GetPositions();
            timezones = await TimezoneManager.GetTimezone();
            dcatGroups = await DcatGroupManager.GetDcatGroups();
            IsLoading = false;
            await base.OnInitializedAsync();
        }

        public async Task<bool> UpdateEmployeeDetails()
        {
            bool result = await EmployeeManager.UpdateEmployeeDetails(employeeGuid, employeeDetails);
            Console.WriteLine(result);

            // A false result leaves the modal hidden and is simply returned to the caller.
            if (result)
            {
                modalIsVisible = true;
            }

            return result;
        }


        public void Cancel()
        {
            StateHasChanged();
            // Navigates to the relative "EmployeeSettings" route without forcing a full page
            // reload.
            NavManager.NavigateTo($"EmployeeSettings", false);
        }

        public void modalClose()
        {
            // The modal is hidden first so it is not left visible if the page re-renders before
            // navigation completes.
            modalIsVisible = false;
            NavManager.NavigateTo($"EmployeeSettings", false);
            StateHasChanged(); 
        }

    }


}
