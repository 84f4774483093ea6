using BlazorStrap.V5;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components.Web;
using ZenvotraApi.Shared.DropdownItem;

namespace PolicyTrackerBlazor.Client.Pages.Pulse
{
    [Authorize(Roles = "Employee")]
    public partial class SingleNotePartial : SingleNoteViewOnlyPartialBase
    {
    }
}
