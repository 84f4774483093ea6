using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;

namespace PolicyTrackerBlazor.Client.Pages.Tools
{
    [Authorize(Roles = "Employee")]
    public partial class RoleManagement : ComponentBase
    {
    }
}
