/*
 * Shows a single Note in a modal and lets the user save or delete it through the API. Note starts
 * null and is set only by LoadModal, and NoteModal must be assigned before showing or hiding.
 * SaveNote and DeleteNote both post the whole Note as the body. Each then forces a full reload of
 * the current URL so the page fetches fresh data instead of patching local state.
 */
using Microsoft.AspNetCore.Components;
using BlazorStrap.V5;

using ZenvotraApi.Shared;
using PolicyTrackerBlazor.Client.Shared;
using Microsoft.AspNetCore.Authorization;
using PolicyTrackerBlazor.Shared.Models;
using ZenvotraApi.Shared.Pulse;
using ZenvotraTools.StringUtilities;

namespace PolicyTrackerBlazor.Client.Pages.Pulse
{
    public class SingleNoteViewOnlyPartialBase : PolicyTrackerBlazorComponentBase
    {
        public BSModal NoteModal;
        public Note Note { get; set; }
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
        }
        public async Task LoadModal(Note note)
        {

            Note = note;
            await NoteModal.ShowAsync();
        }

        public async Task HideModal()
        {
            await NoteModal.HideAsync();
        }

        public async Task SaveNote()
        {
            QueryStringBuilder apiActionQB = new QueryStringBuilder("/Note/SaveNote");
            // The note is sent both as a query string value and as the post body.
            apiActionQB.Add("Note", Note);
            var api = new PolicyTrackerBlazorApiBase(HttpClient);
            await api.PostAsync<ZenvotraApi.Shared.Pulse.Note,ZenvotraApi.Shared.Pulse.Note>(apiActionQB.ToString(), Note, UserAuth?.CurrentUser?.JwtToken);
            NavManager.NavigateTo(NavManager.Uri, forceLoad: true);
        }

        public async Task DeleteNote()
        {
            QueryStringBuilder apiActionQB = new QueryStringBuilder("/Note/DeleteNote");
            // Reads Note.ActivityHistoryGuid, so calling this before LoadModal throws a
            // NullReferenceException.
            apiActionQB.Add("ActivityHistoryGuid", Note.ActivityHistoryGuid);
            var api = new PolicyTrackerBlazorApiBase(HttpClient);
            await api.PostAsync<ZenvotraApi.Shared.Pulse.Note,ZenvotraApi.Shared.Pulse.Note>(apiActionQB.ToString(), Note, UserAuth?.CurrentUser?.JwtToken);
            NavManager.NavigateTo(NavManager.Uri, forceLoad: true);
        }
    }
}
