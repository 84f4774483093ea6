/*
 * Loads the signed-in user's permissions into Permissions at initialization and forwards Logout to
 * the authentication service.
 */
using ZenvotraApi.Shared;
using ZenvotraApi.Shared.Auth;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components.Web;
using ZenvotraComponentLibraryEx.Services.Interfaces;

namespace PolicyTrackerBlazor.Client.Shared
{
    [Authorize(Roles = "Employee")]
    public partial class NavMenu : PolicyTrackerBlazorComponentBase
    {
        protected override async Task OnInitializedAsync()
        {
            // Assigned only when the user has at least one permission; otherwise Permissions keeps
            // its empty default rather than becoming null.
            if (UserAuth?.CurrentUser?.Permissions?.Any() == true)
            {
                Permissions = UserAuth.CurrentUser.Permissions;
            }

            await base.OnInitializedAsync();
        }

        protected async Task Logout()
        {
            await UserAuth.Logout();
        }
        
        public List<PermissionEnum> Permissions { get; set; } = new();
    }


}
