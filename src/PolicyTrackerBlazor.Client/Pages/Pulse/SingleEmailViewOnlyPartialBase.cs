/*
 * Shows a single DirectSendLog in a read-only modal: LoadModal stores the record first and then
 * opens EmailModal so the modal shows that email, and HideModal only closes it. EmailModal must be
 * assigned before either call.
 */
using Microsoft.AspNetCore.Components;
using BlazorStrap.V5;

using ZenvotraApi.Shared;
using PolicyTrackerBlazor.Client.Shared;
using Microsoft.AspNetCore.Authorization;
using PolicyTrackerBlazor.Shared.Models;
using ZenvotraTools.StringUtilities;

namespace PolicyTrackerBlazor.Client.Pages.Pulse
{
    public class SingleEmailViewOnlyPartialBase : PolicyTrackerBlazorComponentBase
    {
        public BSModal EmailModal;
        public DirectSendLog Email { get; set; } = new DirectSendLog();
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
        }
        public async Task LoadModal(DirectSendLog email)
        {

            Email = email;
            await EmailModal.ShowAsync();
        }
        public async Task HideModal()
        {
            await EmailModal.HideAsync();
        }

    }
}
