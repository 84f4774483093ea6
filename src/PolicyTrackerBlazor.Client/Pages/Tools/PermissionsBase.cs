/*
 * Backs a permissions page: it loads all permissions through PermissionManager, filters them into
 * SearchResults for display, and adds or edits single permissions, reporting each outcome with a
 * BlazorStrap toast. Permissions is the master list, and SearchResults points either to that same
 * list or to a filtered copy. An in-place edit to a Permissions entry therefore shows at once in
 * an unfiltered view. New permissions come from a child through OnNewPermission, which fills the
 * account-type choices, and OnSavePermission then sends NewPermission and reloads the whole list.
 * Edits work on SelectedPermission and update the matching list entry instead of reloading.
 */
using Microsoft.AspNetCore.Components;
using PolicyTrackerBlazor.Client.Shared;
using BlazorStrap.Shared.Components.Toaster;
using BlazorStrap;
using System.Threading.Tasks;
using System.Collections.Generic;
using ZenvotraApi.Shared;
using PolicyTrackerBlazor.Shared.Models.Tools;
using System.Linq;
using PolicyTrackerBlazor.Client.Managers;
using ZenvotraTools;

namespace PolicyTrackerBlazor.Client.Pages.Tools
{
    public class PermissionsBase : PolicyTrackerBlazorComponentBase
    {
        #region Inject
        [Inject]
        public required PermissionManager PermissionManager { get; set; }
        [Inject]
        public required IBlazorStrap BlazorStrap { get; set; }
        [Inject]
        public required AccountTypeManager AccountTypeManager { get; set; }

        #endregion inject
        #region properties
        public List<Permission> Permissions { get; set; } = new List<Permission>();
        public List<Permission> SearchResults { get; set; } = new List<Permission>();
        public PermissionModel SelectedPermission { get; set; } = new PermissionModel();
        public string SearchText { get; set; } = string.Empty;
        /// <summary>
        /// SaveLabel and SaveButtonDisabled drive the save button; OnUpdatePermission sets a busy
        /// state, and each of its paths that sets it puts it back.
        /// </summary>
        public string SaveLabel { get; set; } = "Save";
        public bool SaveButtonDisabled = false;
        public PermissionModel NewPermission = new PermissionModel();
        #endregion properties
        #region overrides
        protected override async Task OnInitializedAsync()
        {
            // A failed load leaves both lists at their initial empty values and shows a toast
            // instead of breaking the page; base initialization runs either way.
            try
            {
                // Load the permissions from the database
                await LoadPermissions();
            }
            catch (Exception)
            {
                ShowToaster("An error occurred while loading the roles!", BSColor.Danger);
            }
            await base.OnInitializedAsync();
        }

        #endregion Overrides
        #region events
        // <summary>
        // Sets the new permission from the child component and loads the account types
        // </summary>
        // <param name="permissionModel"></param>
        // <returns></returns>
        public async Task OnNewPermission(PermissionModel permissionModel)
        {
            // The child's model object is kept by reference, so filling AccountTypes below also
            // fills the object the child holds.
            NewPermission = permissionModel;
            var accountTypes = await AccountTypeManager.GetAccountTypes();
            var permissionAccountTypeModels = accountTypes.Select(a => new SelectAccountType
            {
                AccountTypeId = a.AccountTypeId,
                AccountType = a.AccountTypeName
            }).ToList();
            NewPermission.AccountTypes = permissionAccountTypeModels;
        }

        // <summary>
        // Saves the new permission to the database
        // </summary>
        // <returns></returns>
        public async Task OnSavePermission()
        {
            // The account type is sent by its id alone, and no PermissionId is set because the
            // entry is new.
            var permission = new Permission
            {
                PermissionName = NewPermission.Name,
                GrantedDescription = NewPermission.Description,
                IsDeny = NewPermission.IsDeny,
                AccountType = new AccountType
                {
                    AccountTypeId = NewPermission.AccountTypeId
                }
                
            };
            // Save the new permission to the database
            if (await PermissionManager.AddPermission(permission))
            {
                // Show a success message
                ShowToaster(permission.PermissionName + " has been added!", BSColor.Success);
                // Reload the permissions
                await LoadPermissions();
            }
            else
            {
                // Show an error message
                ShowToaster("Failed to add " + permission.PermissionName + "!", BSColor.Danger);
            }
            // The button state is reset on both outcomes.
            SaveLabel = "Save";
            SaveButtonDisabled = false;
            StateHasChanged();
        }

        // <summary>
        // Updates the selected permission
        // </summary>
        // <returns></returns>
        public async Task OnUpdatePermission()
        {
            // Any exception from the manager or from Single is caught here, and the catch gives the
            // button back as the reset further down does.
            try
            {
                // Check if the permission exists
                if (SelectedPermission.Id > 0)
                {
                    // Change btn to saving...
                    SaveLabel = "Saving...";
                    SaveButtonDisabled = true;

                    // Unlike the add path, the whole AccountType object from the model is sent,
                    // not just its id.
                    Permission selectedPermission = new Permission
                    {
                        PermissionId = SelectedPermission.Id,
                        PermissionName = SelectedPermission.Name,
                        GrantedDescription = SelectedPermission.Description,
                        IsDeny = SelectedPermission.IsDeny,
                        AccountType = SelectedPermission.AccountType
                    };
                    // save the updated permission to the database
                    if (await PermissionManager.UpdatePermission(selectedPermission))
                    {
                        // Single throws if no entry, or more than one entry, has this id; the
                        // catch then shows a toast and frees the button, but SelectedPermission
                        // keeps its values.
                        var updatedPermission = this.Permissions.Single(x => x.PermissionId == selectedPermission.PermissionId);
                        // The matching list entry is passed to CopyProps together with the object
                        // sent to the server, and no reload follows.
                        QuickReflection.CopyProps(selectedPermission, updatedPermission);

                        // Show a success message
                        ShowToaster(updatedPermission.PermissionName + " has been updated!", BSColor.Success);
                        
                    }
                    else
                    {
                        // Show an error message
                        ShowToaster("Failed to update " + SelectedPermission.Name + "!", BSColor.Danger);
                    }
                    // Clear the selected permission and update the search results
                    
                    SelectedPermission = new PermissionModel();
                    SaveLabel = "Save";
                    SaveButtonDisabled = false;
                    // Any search filter is dropped here: SearchResults points back to the full
                    // list, though SearchText keeps its value.
                    SearchResults = this.Permissions;
                    StateHasChanged();
                }
            }
            catch (Exception)
            {
                ShowToaster("An error occurred while loading the roles!", BSColor.Danger);
                SaveLabel = "Save";
                SaveButtonDisabled = false;
            }
        }

        // <summary>
        // Invokes when the search text changes
        // </summary>
        // <param name="e"></param>
        // <returns></returns>
        public async Task OnSearch(ChangeEventArgs e)
        {
            // A null event value becomes an empty string, which shows the full list.
            SearchText = e.Value?.ToString() ?? string.Empty;

            if (string.IsNullOrEmpty(SearchText))
            {
                SearchResults = this.Permissions;
            }
            else
            {
                // Case-insensitive substring match over id, name, description and account-type
                // name. For example, searching "12" matches ids 12 and 112 and any name containing
                // "12". The result is a new list, so Permissions is left untouched.
                SearchResults = await Task.Run(() => Permissions
                .Where(p => 
                     p.PermissionId.ToString().Contains(SearchText, StringComparison.OrdinalIgnoreCase) ||
                     p.PermissionName.Contains(SearchText, StringComparison.OrdinalIgnoreCase) ||
                     p.GrantedDescription.Contains(SearchText, StringComparison.OrdinalIgnoreCase) ||
                     p.AccountType.AccountTypeName.Contains(SearchText, StringComparison.OrdinalIgnoreCase))
                .ToList());
            }

            StateHasChanged();
        }
        #endregion events
        #region methods
        public void ShowToaster(string messageContent, BSColor color)
        {
            // Each toast takes the given color, shows an icon, uses the Toast2 style and closes
            // itself after 5000 ms.
            BlazorStrap.Toaster.Add(messageContent, (o) =>
            {
                o.Color = color;
                o.HasIcon = true;
                o.CloseAfter = 5000;
                o.Toast = Toast.Toast2;
            });
        }

        private async Task LoadPermissions()
        {
            // Load the permissions from the database
            Permissions = await PermissionManager.GetPermissions();
            // If the manager returns null, SearchResults falls back to an empty list while
            // Permissions takes the returned value.
            SearchResults = Permissions ?? new List<Permission>();
        }
        #endregion methods
    }
}
