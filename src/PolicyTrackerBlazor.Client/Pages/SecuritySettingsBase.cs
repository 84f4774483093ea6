/*
 * Backs an admin screen for one employee's security settings, chosen by the employeeGuid
 * parameter. It loads that employee and account, sets passwords and toggles two-factor sign-in
 * through SecurityManager. Each password box has its own pair of fields: a bool for whether its
 * text is shown and a state string, both set by the show and hide methods. Hide closes the dialog
 * and clears all four password values. A successful change opens a result modal, and closing that
 * modal reloads the page so the loaded account matches the saved state.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Web;
using PolicyTrackerBlazor.Client.Managers;
using PolicyTrackerBlazor.Client.Shared;
using PolicyTrackerBlazor.Shared.Models;
using ZenvotraApi.Shared;
using ZenvotraApi.Shared.Shared;
using ZenvotraComponentLibraryEx.Services;

namespace PolicyTrackerBlazor.Client.Pages
{
    public class SecuritySettingsBase : PolicyTrackerBlazorComponentBase
    {
        [Inject]
        public EmployeeManager EmployeeManager { get; set; }
        [Inject]
        public SecurityManager SecurityManager { get; set; }

        [Inject]
        protected ToastService ToastService { get; set; }

        [Parameter]
        public Guid employeeGuid { get; set; }

        [Parameter]
        public string newPassword { get; set; }

        [Parameter]
        public string confirmPassword { get; set; }

        /// <summary>
        /// Each bool and string pair here drives one password box (confirm, debug and demo).
        /// currentType and currentState below serve the new-password box.
        /// </summary>
        public bool currentConfirmType = false;

        public string currentConfirmState;

        public bool currentDebugType = false;

        public string currentDebugState;

        public bool currentDemoType = false;

        public string currentDemoState;

        public bool Loading { get; set; }

        public List<Employee> Employees { get; set; } = new List<Employee>();

        public bool SampleModal { get; set; }

        public string buttonName { get; set; }

        public string debugPassword { get; set; }

        public string demoPassword { get; set; }

        public Employee employee { get; set; }

        public Account _account { get; set; }

        public bool isDisabled { get; set; }

        public bool modalIsVisible { get; set; }

        /// <summary>
        /// Both loads use the same employeeGuid, so the account is looked up with the employee's
        /// Guid as its account Guid.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            Loading = false;
            employee = await EmployeeManager.GetEmployeeForAdminEditor(employeeGuid);
            _account = await SecurityManager.GetByAccountGuid(employeeGuid);

            await base.OnInitializedAsync();
        }

        public bool IsVisible { get; set; }
        public string currentState { get; set; }
        public bool currentType { get; set; }

        public void ShowModal(string button)
        {
            IsVisible = true;
            buttonName = button;
            StateHasChanged();
        }

        public void Hide()
        {
            IsVisible = false;
            // Clearing every password value means that reopening the dialog never shows text typed
            // earlier.
            newPassword = null;
            confirmPassword = null;
            debugPassword = null;
            demoPassword = null;
            StateHasChanged();
        }

        public void showSetPassword(string state)
        {
            currentType = true;
            currentState = state;
            StateHasChanged();
        }

        public void hideSetPassword(string state)
        {
            currentType = false;
            currentState = state;
            StateHasChanged();
        }

        public void showConfirmPassword(string state)
        {
            currentConfirmType = true;
            currentConfirmState = state;
            StateHasChanged();
        }

        public void hideConfirmPassword(string state)
        {
            currentConfirmType = false;
            currentConfirmState = state;
            StateHasChanged();
        }

        public void hideDebugPassword(string state)
        {
            currentDebugType = false;
            currentDebugState = state;
            StateHasChanged();
        }

        public void showDebugPassword(string state)
        {
            currentDebugType = true;
            currentDebugState = state;
            StateHasChanged();
        }

        public void hideDemoPassword(string state)
        {
            currentDemoType = false;
            currentDemoState = state;
            StateHasChanged();
        }

        public void showDemoPassword(string state)
        {
            currentDemoType = true;
            currentDemoState = state;
            StateHasChanged();
        }

        /// <summary>
        /// The parameters hide the component properties of the same names, so the Guid and password
        /// used are the ones passed in, not the bound fields.
        /// </summary>
        public async Task<bool> UpdateEmployeePassword(Guid employeeGuid, string newPassword)
        {
            StateHasChanged();
            var result = await SecurityManager.ChangeEmployeePassword(employeeGuid, newPassword);
            // Only success opens the result modal. A failure just returns false and leaves the
            // modal as it was.
            if (result.Success)
            {
                modalIsVisible = true;
            }
            return result.Success;
        }

        public async Task<bool> SaveAdminPassword(Guid employeeGuid, string newPassword)
        {
            StateHasChanged();
            var result = await SecurityManager.SaveAdminPassword(employeeGuid, newPassword);
            if (result.Success)
            {
                modalIsVisible = true;
            }
            return result.Success;
        }

        public async Task<bool> UpdateTwoFactorAuthentication(Guid employeeGuid)
        {
            StateHasChanged();
            var result = await SecurityManager.UpdateTwoFactorAuthentication(employeeGuid);
            if (result)
            {
                // The message is chosen from the flag as it was loaded before the toggle, so false
                // here means two-factor has just been switched on. The flag is not updated here;
                // modalClose reloads the page to read the new value.
                if (_account.UseTwoFactorAuthentication == false)
                {
                    modalIsVisible = true; 
                    ToastService.ShowToast("Two Factor Authentication is now Active!", ToastLevelEnum.Success, 5000);
                }
                else
                {
                    modalIsVisible = true;
                    ToastService.ShowToast("Two Factor Authentication is now Inactive!", ToastLevelEnum.Success, 5000);

                }
            }
            else
            {
                // A false result is reported as no account found, and the modal is closed.
                modalIsVisible = false;
                ToastService.ShowToast("There's no Account found!", ToastLevelEnum.Error, 5000);
            }
            return result;
        }

        public void modalClose()
        {
            modalIsVisible = false;
            var uri = NavManager.Uri;
            // forceLoad: true makes the browser load the current address afresh. That reruns
            // initialization and refetches the employee and the account.
            NavManager.NavigateTo(uri, true);
            StateHasChanged();
        }
    }
}
