/*
 * Lists the documents of the Menu passed in as Model. Opening a document navigates to its
 * CloudUrl, renaming hands it to the DocModal, and deleting posts it to the archive endpoint and
 * then removes it from Model.Docs locally.
 */
using BlazorStrap.V5;
using Microsoft.AspNetCore.Components;
using PolicyTrackerBlazor.Client.Shared;
using PolicyTrackerBlazor.Shared.Models;
using ZenvotraApi.Shared;
using ZenvotraApi.Shared.Pulse;
using ZenvotraTools.StringUtilities;

namespace PolicyTrackerBlazor.Client.Pages.Pulse;

public class LocalDocsBase : PolicyTrackerBlazorComponentBase
{
    [Parameter]
    public Menu Model { get; set; }

    public DocModal DocModal { get; set; }
    private DocModel _DocModel { get; set; }

    protected override Task OnInitializedAsync()
    {
        return base.OnInitializedAsync();
    }

    public void OpenDocument(DocModel doc)
    {
        NavManager.NavigateTo(doc.CloudUrl);
    }

    public async void RenameDocument(DocModel doc)
    {
        _DocModel = doc;
        // The rename itself and the modal closing happen in DocModal.SaveRename.
        await DocModal.LoadModal(doc);
    }

    public async void DeleteDocument(DocModel doc)
    {
        var apiActionQB = new QueryStringBuilder("/Doc/FullArchiveDoc")
            .Add(nameof(doc), doc);
        await new PolicyTrackerBlazorApiBase(HttpClient).PostAsync<DocModel, DocModel>(apiActionQB.ToString(), doc, UserAuth?.CurrentUser?.JwtToken);
        // The document is removed from the local list only after the post returns, and
        // StateHasChanged redraws the list without a refetch.
        Model.Docs.Remove(doc);
        StateHasChanged();
    }
}
