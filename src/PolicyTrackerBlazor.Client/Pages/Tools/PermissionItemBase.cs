/*
 * Turns the Permission passed in by the parent into a PermissionModel when the edit button is
 * pressed. It hands that model back through SelectedPermissionChanged, giving a two-way binding on
 * SelectedPermission.
 */
using PolicyTrackerBlazor.Client.Shared;
using PolicyTrackerBlazor.Shared.Models.Tools;
using Microsoft.AspNetCore.Components;
using ZenvotraApi.Shared;
using System.ComponentModel;

namespace PolicyTrackerBlazor.Client.Pages.Tools
{
    public class PermissionItemBase : PolicyTrackerBlazorComponentBase
    {
        // Parameters from the parent component
        [Parameter]
        public Permission Permission { get; set; } = null!; // Override non-nullable error CS8618

        [Parameter]
        public EventCallback<PermissionModel> SelectedPermissionChanged { get; set; }

        public async Task InvokeEditButton()
        {
            // When Permission is null the model is not rebuilt, so the callback below still fires
            // with whatever SelectedPermission already held.
            if (Permission != null)
            {
                SelectedPermission = new PermissionModel
                {
                    Id = Permission.PermissionId,
                    Name = Permission.PermissionName,
                    Description = Permission.GrantedDescription,
                    IsDeny = Permission.IsDeny,
                    AccountTypeId = Permission.AccountType.AccountTypeId,
                    AccountType = Permission.AccountType
                };
            }

            // This fires even if the parent set no handler; an EventCallback without a delegate
            // completes without doing anything.
            await SelectedPermissionChanged.InvokeAsync(SelectedPermission);
        }

        // Bound value
        [Parameter]
        public PermissionModel SelectedPermission { get; set; } = new PermissionModel();
    }
}
