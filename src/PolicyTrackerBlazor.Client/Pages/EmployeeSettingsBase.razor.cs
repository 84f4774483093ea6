/*
 * An employee list page loads all employees on initialisation and offers navigation to three
 * per-employee pages: options, security settings and edit settings. Search does not remove rows.
 * It sets each employee's IsDisabled flag by whether the typed text occurs in the last name, and
 * the full Employees list is kept.
 */
using Microsoft.AspNetCore.Components;
using PolicyTrackerBlazor.Client.Managers;
using PolicyTrackerBlazor.Client.Shared;
using ZenvotraApi.Shared;
using ZenvotraComponentLibraryEx.Services;

namespace PolicyTrackerBlazor.Client.Pages
{
    public class EmployeeSettingsBase : PolicyTrackerBlazorComponentBase
    {
        public required bool Loading { get; set; }
        public Guid accountGuid { get; set; }
        [Inject]
        private NavigationManager NavigationManager { get; set; }
        [Inject]
        protected ToastService? ToastService { get; set; }
        [Inject]
        public EmployeeManager EmployeeManager { get; set; } = null!;
        public List<Employee> Employees { get; set; } = new List<Employee>();
        public string? SearchTerm { get; set; }

        protected override async Task OnInitializedAsync()
        {
            Employees = await EmployeeManager.GetEmployees();
            await base.OnInitializedAsync();
            StateHasChanged();
        }

        public async Task HandleSubmit()
        {
            StateHasChanged();
        }

        public async Task EditEmployee(Guid accountGuid)
        {
            StateHasChanged();
            NavManager.NavigateTo($"EmployeeOptions/{accountGuid}", false);
        }

        public async Task EditSecurity(Guid accountGuid)
        {
            StateHasChanged();
            // The security and edit-settings routes set Loading before navigating, but
            // EditEmployee does not.
            Loading = true;
            NavManager.NavigateTo($"SecuritySettings/{accountGuid}", false);
        }

        public async Task EditSettings(Guid accountGuid)
        {
            StateHasChanged();
            Loading = true;
            NavManager.NavigateTo($"EmployeeEdits/{accountGuid}", false);
        }

        public async Task OnSearch(ChangeEventArgs e)
        {
            // The term is lowercased, and so are the last names it is compared with, which makes
            // the match case-insensitive. For example, "SMI" matches "Smith". If e.Value is null,
            // ToString throws before any filtering happens.
            SearchTerm = e.Value.ToString().ToLower();


                // An empty term is contained in every string, so clearing the box re-enables every
                // employee.
                var filteredEmployees = Employees.Where(x => x.LastName.ToLower().Contains(SearchTerm)).ToList();

                var excludedEmployees = Employees.Where(x => !x.LastName.ToLower().Contains(SearchTerm)).ToList();

                // The two passes together cover every employee exactly once. Matches are enabled
                // and all others disabled, so no flag from an earlier search survives.
                foreach (var employee in filteredEmployees)
                {
                    employee.IsDisabled = false;
                }

                foreach (var employee in excludedEmployees)
                {
                    employee.IsDisabled = true;
                }

            StateHasChanged();
        }

    }


}
