/*
 * Ties the WorkItem page to WorkItemBase and limits access to users in the Employee role, adding
 * no members of its own.
 */
#region - using directives -

using Microsoft.AspNetCore.Authorization;
using PolicyTrackerBlazor.Client.Shared;

#endregion - using directives -

namespace PolicyTrackerBlazor.Client.Pages.Tools
{
    #region - Attributes -
    [Authorize(Roles = "Employee")]
    #endregion - Attributes -
    public partial class WorkItem : WorkItemBase
    { }
}
