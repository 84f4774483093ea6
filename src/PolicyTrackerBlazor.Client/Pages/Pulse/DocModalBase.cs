/*
 * Rename modal: LoadModal keeps the given document in Doc and opens the BSModal, and SaveRename
 * posts Doc with the user's JWT, then hides the modal. DocModal must be assigned before either
 * call.
 */
using BlazorStrap.V5;
using Microsoft.AspNetCore.Components.Forms;
using PolicyTrackerBlazor.Client.Shared;
using PolicyTrackerBlazor.Shared.Models;
using ZenvotraApi.Shared;
using ZenvotraApi.Shared.Pulse;
using ZenvotraTools.StringUtilities;

namespace PolicyTrackerBlazor.Client.Pages.Pulse;

public class DocModalBase : PolicyTrackerBlazorComponentBase
{
    public BSModal DocModal;

    public DocModel Doc { get; set; }


    protected override async Task OnInitializedAsync()
    {


        await base.OnInitializedAsync();
    }

    public async Task LoadModal(DocModel doc)
    {
        Doc = doc;

        await DocModal.ShowAsync();
    }

    public async Task SaveRename()
    {
       // Doc goes both into the query string and into the posted body.
       var apiActionQB = new QueryStringBuilder("/Doc/FullRenameDoc")
            .Add(nameof(Doc), Doc);
        await new PolicyTrackerBlazorApiBase(HttpClient).PostAsync<DocModel, DocModel>(apiActionQB.ToString(), Doc, UserAuth?.CurrentUser?.JwtToken);
        // The modal is hidden only after the post completes, so an exception from the post leaves
        // it open.
        await DocModal.HideAsync();
        StateHasChanged();
    }
}
