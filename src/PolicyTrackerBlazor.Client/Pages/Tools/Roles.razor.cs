using BlazorStrap;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using PolicyTrackerBlazor.Client.Shared;
using PolicyTrackerBlazor.Shared.Models.Tools;
using ZenvotraApi.Shared.Auth;

namespace PolicyTrackerBlazor.Client.Pages.Tools
{
    [Authorize(Roles = "Employee")]
    [Route("/roles/list")]
    public partial class Roles :
    RolesBase
    { }
}
