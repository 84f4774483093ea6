using Microsoft.AspNetCore.Authorization;

namespace PolicyTrackerBlazor.Client.Pages.Tools
{
    [Authorize(Roles = "Employee")]
    public partial class Releases : ReleasesBase
    {
    }
}
