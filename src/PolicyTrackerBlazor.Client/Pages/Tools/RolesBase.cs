/*
 * Backs a role administration page: on initialization it loads every role with its permissions
 * into Roles and mirrors that list into SearchResults, which the search handler narrows by text.
 * Choosing a role lets GetPermissionByAccountId fetch the permissions for that role's account type
 * and tick those the role already holds, and UpdateSelectedRoles sends the ticked ids back.
 * OnNewRole fills a new-role model with account type choices and OnSaveRole submits it. After each
 * successful save the role list is reloaded, which also resets SearchResults, and each save
 * outcome is reported through a toast.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using PolicyTrackerBlazor.Client.Shared;
using ZenvotraApi.Shared.Auth;
using PolicyTrackerBlazor.Client.Managers;
using Microsoft.AspNetCore.Components;
using ZenvotraApi.Shared;
using BlazorStrap;
using PolicyTrackerBlazor.Shared.Models.Tools;

namespace PolicyTrackerBlazor.Client.Pages.Tools;

public class RolesBase : PolicyTrackerBlazorComponentBase
{
    [Inject] required public RoleManager RoleManager { get; set; }
    [Inject] required public PermissionManager PermissionManager { get; set; }
    [Inject] required public AccountTypeManager AccountTypeManager { get; set; }
    [Inject] required public IBlazorStrap BlazorStrap { get; set; }
    public List<Role> Roles { get; set; } = new();
    public List<Role> SearchResults { get; set; } = new();
    public string SearchText { get; set; } = string.Empty;
    /// <summary>
    /// Set only when the initial load throws; Roles and SearchResults then keep their empty initial
    /// lists.
    /// </summary>
    public string ErrorMessage { get; set; }
    public List<Permission> PermissionsByAccountId { get; set; } = new();
    /// <summary>
    /// Starts as an empty Role, so GetPermissionByAccountId needs a role with AccountType set, or
    /// the null-forgiving dereference throws.
    /// </summary>
    public Role SelectedRole { get; set; } = new();
    public string SaveButtonLabel = "Save";
    public bool SaveButtonDisabled { get; set; } = false;
    public RoleModel NewRole = new();
    protected override async Task OnInitializedAsync()
    {
        try
        {
            await LoadRoles();
        }
        catch (Exception)
        {
            ErrorMessage = "An error occurred while loading the roles.";
        }
        // base should always be at the end
        await base.OnInitializedAsync();
    }
    private async Task LoadRoles()
    {
        Roles = await RoleManager.GetAllRolesAndPermissions();
        // Shares the same list instance, so an empty search shows exactly the loaded roles without
        // copying.
        SearchResults = Roles;
    }
    public async Task GetPermissionByAccountId()
    {
        PermissionsByAccountId = await PermissionManager.GetPermissionsByAccountTypeId(SelectedRole.AccountType!.AccountTypeId);
        // Flags are written onto the fetched Permission objects: if the role holds ids 3 and 7 and
        // the account type offers 3, 5 and 7, then 3 and 7 are ticked and 5 is not.
        foreach (var permission in PermissionsByAccountId)
        {
            permission.IsSelected = SelectedRole.RolePermissions.Any(rp => rp.PermissionId == permission.PermissionId);
        }
        StateHasChanged();
    }
    public async Task UpdateSelectedRoles()
    {
        // The request carries every ticked id, not just the ones changed since loading.
        var selectedPermissions = PermissionsByAccountId.Where(p => p.IsSelected).ToList();
        if (selectedPermissions.Count > 0)
        {
            var rolePermissionUpdateModel = new RolePermissionUpdateModel
            {
                RoleId = SelectedRole.RoleId,
                PermissionIds = selectedPermissions.Select(s => s.PermissionId).ToList()
            };
            // Disabled and relabelled for the duration of the request, then restored after both
            // the success and failure branches.
            SaveButtonDisabled = true;
            SaveButtonLabel = "Saving...";
            if (await RoleManager.UpdateRolePermissions(rolePermissionUpdateModel))
            {
                ShowToaster($"{SelectedRole.RoleName} has been updated!", BSColor.Success);
                // Reloading also resets SearchResults to the full list, dropping any active
                // filter.
                await LoadRoles();
                StateHasChanged();
            }
            else
            {
                ShowToaster($"Failed to save {SelectedRole.RoleName}!", BSColor.Danger);
            }
            SaveButtonDisabled = false;
            SaveButtonLabel = "Save";
        }
        else
        {
            ShowToaster("Please select at least one permission!", BSColor.Danger);
        }
    }
    public async Task OnNewRole(RoleModel roleModel)
    {
        // Keeps the caller's model instance and attaches one choice per account type, copying its
        // id and name.
        NewRole = roleModel;
        var accountTypes = await AccountTypeManager.GetAccountTypes();
        var selectedAccountTypes = accountTypes.Select(a => new SelectAccountType
        {
            AccountTypeId = a.AccountTypeId,
            AccountType = a.AccountTypeName
        }).ToList();
        NewRole.AccountTypes = selectedAccountTypes;
    }

    public async Task OnSaveRole()
    {
        // Only the name and account type id are set; no permission ids are sent with a new role.
        var role = new Role
        {
            RoleName = NewRole?.RoleName,
            AccountType = new AccountType
            {
                AccountTypeId = NewRole!.AccountTypeId
            }
        };

        SaveButtonDisabled = true;
        SaveButtonLabel = "Saving...";
        if (await RoleManager.AddRole(role))
        {
            ShowToaster($"{role.RoleName} has been added!", BSColor.Success);
            await LoadRoles();
            StateHasChanged();
        }
        else
        {
            ShowToaster($"Failed to add {role.RoleName}!", BSColor.Danger);
        }
        SaveButtonDisabled = false;
        SaveButtonLabel = "Save";
    }
    public async Task OnSearch(ChangeEventArgs e)
    {
        // A null event value counts as empty, which restores the full list.
        SearchText = e.Value?.ToString() ?? string.Empty;
        if (string.IsNullOrEmpty(SearchText))
        {
            SearchResults = Roles;
        }
        else
        {
            // Case-insensitive substring match: "adm" matches a role named "Admin", an account
            // type "Administrator", or any held permission whose name or granted description
            // contains it; filtering is synchronous and Task.FromResult only wraps the list.
            SearchResults = await Task.FromResult(Roles.Where(r =>
                r.RoleName.IndexOf(SearchText, StringComparison.OrdinalIgnoreCase) >= 0 ||
                r.AccountType.AccountTypeName.IndexOf(SearchText, StringComparison.OrdinalIgnoreCase) >= 0 ||
                r.RolePermissions.Any(p => p.GrantedDescription.IndexOf(SearchText, StringComparison.OrdinalIgnoreCase) >= 0 ||
                    p.PermissionName.IndexOf(SearchText, StringComparison.OrdinalIgnoreCase) >= 0))
                .ToList());
        }
        StateHasChanged();
    }
    public void ShowToaster(string messageContent, BSColor color)
    {
        // Each toast shows an icon at the top right and closes itself after 5000 ms.
        BlazorStrap.Toaster.Add(messageContent, o =>
        {
            o.Color = color;
            o.HasIcon = true;
            o.CloseAfter = 5000;
            o.Toast = Toast.TopRight;
        });
    }
}
