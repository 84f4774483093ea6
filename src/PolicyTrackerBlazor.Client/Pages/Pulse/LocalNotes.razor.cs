/*
 * Backs a notes view: ShowNote and CreateNote both pass a Note to NoteModal.LoadModal, so
 * NoteModal must be bound before either runs.
 */
using BlazorStrap.V5;
using Microsoft.AspNetCore.Components;
using PolicyTrackerBlazor.Client.Shared;
using ZenvotraApi.Shared;
using ZenvotraApi.Shared.DropdownItem;
using ZenvotraApi.Shared.Pulse;
using ZenvotraTools.StringUtilities;

namespace PolicyTrackerBlazor.Client.Pages.Pulse;

/// <summary>
/// Notes list for a linked record; new notes are prefilled and opened in the shared note modal.
/// </summary>
public class LocalNotesBase : PolicyTrackerBlazorComponentBase
{
    [Parameter]
    public List<Note> Notes { get; set; }
    [Parameter]
    public List<EmployeeDropdownItem> EmployeeDropdownItems { get; set; }
    /// <summary>
    /// Copied onto each note that CreateNote builds, so new notes attach to the same record.
    /// </summary>
    [Parameter]
    public Guid LinkingGuid { get; set; }

    public SingleNotePartial NoteModal { get; set; }

    protected override Task OnInitializedAsync()
    {
        return base.OnInitializedAsync();
    }

    public async Task ShowNote(Note note)
    {
        await NoteModal.LoadModal(note);
    }

    public async Task CreateNote()
    {
        // The new note reuses the EmployeeDropdownItems parameter as its EnteredByList and records
        // the signed-in user's AccountGuid as ActionByGuid.
        await NoteModal.LoadModal(new Note()
        {
            EnteredByList = EmployeeDropdownItems,
            StartTimeZoned = DateTime.Now,
            Regarding = string.Empty,
            ActionByGuid = UserAuth.CurrentUser.AccountGuid,
            LinkingGuid = LinkingGuid
        });
    }
}
