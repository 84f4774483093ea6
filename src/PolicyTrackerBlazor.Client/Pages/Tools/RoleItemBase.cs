/*
 * Lets a role row tell its parent that it was chosen for editing: it copies Role into the two-way
 * bound SelectedRole, then raises the edit click.
 */
using Microsoft.AspNetCore.Components;
using PolicyTrackerBlazor.Shared.Models.Tools;
using PolicyTrackerBlazor.Client.Shared;
using System.ComponentModel;
using static System.ComponentModel.TypeConverter;
using ZenvotraApi.Shared.Auth;

namespace PolicyTrackerBlazor.Client.Pages.Tools
{
    public class RoleItemBase : PolicyTrackerBlazorComponentBase
    {
        // Parameters from the parent component
        [Parameter]
        public Role Role { get; set; } = null!; // Override non-nullable error CS8618
        [Parameter]
        public Role SelectedRole { get; set; } = null!; // Override non-nullable error CS8618
        [Parameter]
        public EventCallback OnEditButtonClick { get; set; }
        [Parameter]
        public EventCallback<Role> SelectedRoleChanged { get; set; }

        public async Task InvokeEditButton()
        {
            // Nothing happens unless the parent handles the edit click. SelectedRoleChanged fires
            // first, so the parent already has the new role when its edit handler runs.
            if (OnEditButtonClick.HasDelegate)
            {
                SelectedRole = Role;
                await SelectedRoleChanged.InvokeAsync(SelectedRole);
                await OnEditButtonClick.InvokeAsync();
            }
        }
    }
}
