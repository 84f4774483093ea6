/*
 * Drives a release-notes page: it loads the cards not yet posted, groups them by parent project,
 * and lets the user delete the selected cards or send them as release notes. ReleaseNotes holds
 * the card list, and each card's IsSelected flag is read by GetSelectedCards, HandleChange and
 * both actions. UpdateProjectNames is rerun after each change to that list so ProjectNames matches
 * the remaining cards. Caught errors are written to ErrorMessage rather than thrown to the page,
 * and each action clears its own loading flag in a finally block.
 */
using BlazorStrap;
using BlazorStrap.V5;
using Microsoft.AspNetCore.Components;
using PolicyTrackerBlazor.Client.Managers;
using PolicyTrackerBlazor.Client.Shared;
using ZenvotraApi.Shared.Tfs;

namespace PolicyTrackerBlazor.Client.Pages.Tools;

public class ReleasesBase : PolicyTrackerBlazorComponentBase
{
    #region Properties
    [Inject]
    public WorkItemManager? WorkItemManager { get; set; }
    public BSModal DeleteModalRef = new();
    public BSModal SendReleaseNotesModalRef = new();

    public bool Loading { get; set; } = false;
    public bool DeleteLoading { get; set; } = false;
    public bool SendReleaseNotesLoading { get; set; } = false;
    /// <summary>
    /// True when no card is selected; only HandleChange updates it.
    /// </summary>
    public bool IsDisabled { get; set; } = false;

    public List<string> ProjectNames { get; set; } = [];
    public ReleaseNotes? ReleaseNotes { get; set; }
    public string ErrorMessage { get; set; } = string.Empty;
    #endregion properties
    #region Overrides
    protected override async Task OnInitializedAsync()
    {
        try
        {
            Loading = true;

            // The ! only silences the nullable warning; a null manager would throw here, and the
            // catch turns that into ErrorMessage.
            ReleaseNotes = await WorkItemManager!.GetReleaseNotes();
            UpdateProjectNames();
        }
        catch (Exception)
        {
            ErrorMessage = "An error occurred while loading the work items.";
        }
        finally { Loading = false; }

        await base.OnInitializedAsync();
    }
    #endregion overrides
    #region methods
    /// <summary>
    /// Returns null when ReleaseNotes is not loaded, unlike GetSelectedCards, which returns an
    /// empty list.
    /// </summary>
    public List<CardModel>? GetCardsByProject(string projectName)
    {
        return ReleaseNotes?.CardsNotPostedToReleaseNotes
             .Where(val => val.ParentProject == projectName)
             .ToList();
    }

    public List<CardModel> GetSelectedCards()
    {
        return ReleaseNotes?.CardsNotPostedToReleaseNotes
             .Where(x => x.IsSelected)
             .ToList() ?? [];
    }

    public async Task DeleteCards()
    {
        try
        {
            // The modal is closed and the loading flag rendered before any deletion starts.
            await DeleteModalRef.HideAsync();
            DeleteLoading = true;
            StateHasChanged();
            // A separate list is taken so cards can be removed from ReleaseNotes inside the loop
            // without changing the collection being iterated.
            var selectedCards = GetSelectedCards();
            foreach (var card in selectedCards)
            {
                // Cards are deleted one request at a time. A failed card stays in the list and the
                // loop goes on, so ErrorMessage ends up naming only the last failed card.
                bool result = await WorkItemManager!.DeleteWorkItem(card.WorkItemGuid);

                if (result)
                {
                    ReleaseNotes?.CardsNotPostedToReleaseNotes.Remove(card);
                    UpdateProjectNames();
                }
                else
                {
                    ErrorMessage = $"An error occurred while deleting a work item with id: {card.WorkItemGuid}";
                }
            }
        }
        catch (Exception)
        {
            ErrorMessage = "An error occurred while deleting the work items.";
        }
        finally
        {
            DeleteLoading = false;
            StateHasChanged();
        }
    }

    private void UpdateProjectNames()
    {
        if (ReleaseNotes != null)
        {
            // For example, cards under projects B, A and B give [A, B]: Distinct drops repeats,
            // and Sort orders the rest with the default string comparer.
            ProjectNames = ReleaseNotes.CardsNotPostedToReleaseNotes
                .Select(val => val.ParentProject)
                .Distinct() // Efficiently removes duplicates
                .ToList();
            ProjectNames.Sort(); // In-place sorting (no extra memory allocation)
        }
    }

    public void HandleChange()
    {
        // Find returns null when no card is selected, which disables the actions; with
        // ReleaseNotes null the whole expression is null, so IsDisabled is also true.
        IsDisabled = ReleaseNotes?.CardsNotPostedToReleaseNotes.Find(card => card.IsSelected) == null;
        StateHasChanged();
    }

    public async Task SendReleaseNotes()
    {
        try
        {
            await SendReleaseNotesModalRef.HideAsync();
            SendReleaseNotesLoading = true;
            StateHasChanged();
            var selectedCards = GetSelectedCards();
            // All selected cards go in one request by their WorkItemGuid; on success the local
            // list is rebuilt without those ids instead of being reloaded.
            var selectedCardIds = selectedCards.Select(card => card.WorkItemGuid).ToList();

            bool result = await WorkItemManager!.SendReleaseNotes(selectedCardIds);

            if (result)
            {
                if (ReleaseNotes != null)
                {
                    ReleaseNotes.CardsNotPostedToReleaseNotes = ReleaseNotes.CardsNotPostedToReleaseNotes
                        .Where(card => !selectedCardIds.Contains(card.WorkItemGuid))
                        .ToList();
                }

                UpdateProjectNames();
            }
            else
            {
                ErrorMessage = "An error occurred while sending release notes.";
            }
        }
        catch (Exception)
        {
            ErrorMessage = "An error occurred while sending release notes.";
        }
        finally
        {
            SendReleaseNotesLoading = false;
            StateHasChanged();
        }
    }
    #endregion methods
}
