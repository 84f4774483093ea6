/*
 * Lets a user edit a pending email's subject and body in a modal and save them through the API.
 * ShowModal copies the email's customized text into the bound Subject and Body properties. Save
 * writes them back onto the stored PendingEmail, posts it, then hides the modal. PendingEmailModal
 * must be assigned before any of these calls.
 */
using Microsoft.AspNetCore.Components;
using BlazorStrap.V5;

using ZenvotraApi.Shared.Pulse;
using PolicyTrackerBlazor.Client.Shared;
using Microsoft.AspNetCore.Authorization;
using PolicyTrackerBlazor.Shared.Models;
using ZenvotraTools.StringUtilities;

namespace PolicyTrackerBlazor.Client.Pages.Pulse
{
    public class PendingEmailModalBase : PolicyTrackerBlazorComponentBase
    {
        public BSModal PendingEmailModal;
        public string Subject { get; set; } = "";
        public string Body { get; set; } = "";
        public PendingEmail PendingEmail = new PendingEmail();
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
        }

        public async Task ShowModal(PendingEmail email)
        {
            PendingEmail = email;
            Subject = email.CustomizedSubject;
            Body = email.CustomizedBody;
            await PendingEmailModal.ShowAsync();
        }
        public async Task Save()
        {
            PendingEmail.CustomizedSubject = Subject;
            PendingEmail.CustomizedBody = Body;


            QueryStringBuilder apiActionQB = new QueryStringBuilder("/Pulse/SavePendingEmail");
            var api = new PolicyTrackerBlazorApiBase(HttpClient);
            // If the post throws, HideAsync below is not reached and the modal stays open with the
            // edits still in place.
            await api.PostAsync<PendingEmail, PendingEmail>(apiActionQB.ToString(), PendingEmail, UserAuth?.CurrentUser?.JwtToken);
            await PendingEmailModal.HideAsync();
        }
        public async Task HideModal()
        {
            await PendingEmailModal.HideAsync();
        }

    }
}
