/*
 * Code-behind for the pending email modal, limited to the Employee role, supplying handlers for
 * the HTML editor's paste, change, input and execute events; each handler receives the event data
 * and performs no action.
 */
using BlazorStrap.V5;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components.Web;
using Radzen;
using Radzen.Blazor;
using ZenvotraApi.Shared.DropdownItem;

namespace PolicyTrackerBlazor.Client.Pages.Pulse
{
    [Authorize(Roles = "Employee")]
    public partial class PendingEmailModal : PendingEmailModalBase
    {
        private void OnPaste(HtmlEditorPasteEventArgs args)
        {

        }

        private void OnChange(string html)
        {

        }

        private void OnInput(string html)
        {

        }

        private void OnExecute(HtmlEditorExecuteEventArgs args)
        {

        }
    }
}
