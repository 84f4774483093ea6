/*
 * Runs the admin side of planning poker. It loads every backlog item and sorts the items into
 * three lists by state, then moves items between those lists as the admin sends them to poker or
 * archives them. Each action posts to the API first and changes the local lists only after the
 * post has returned, so a request that throws leaves the view as it was. Adjusted scores and votes
 * are posted or refetched one backlog at a time.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Web;
using PolicyTrackerBlazor.Client.Shared;
using PolicyTrackerBlazor.Shared.Models;
using ZenvotraApi.Shared.Planning;
using ZenvotraComponentLibraryEx.Services;
using System.Net.Http.Json;
using ZenvotraTools.StringUtilities;

namespace PolicyTrackerBlazor.Client.Pages
{
    public class PokerAdminBase : PolicyTrackerBlazorComponentBase
    {
        public List<Backlog> Backlog {get; set;} = new List<Backlog>();

        public List<Backlog> Pokered {get; set;} = new List<Backlog>();

        public List<Backlog> Archived { get; set; } = new();

        public BacklogListModel BacklogList {get; set;} = new BacklogListModel();

        public BacklogListModel PokeredList {get; set;} = new BacklogListModel();

        public bool Loading {get; set;}

        [Inject]
        protected ToastService ToastService { get; set; }

        protected override async Task OnInitializedAsync()
        {
            Loading = true;
            var queryStringBuilder = new QueryStringBuilder("/Backlog/GetAll");

            var backlogs = await new PolicyTrackerBlazorApiBase(HttpClient).GetAsync<IEnumerable<Backlog>>(queryStringBuilder.ToString(), UserAuth?.CurrentUser?.JwtToken); 
            
            // The three filters split items by state. No sprint and not archived means waiting; a
            // sprint set and not archived means pokered; any archived item goes to Archived,
            // whatever its sprint.
            Backlog = backlogs.Where(r => r.SprintGuid == Guid.Empty && !r.IsArchived).ToList();
            Pokered = backlogs.Where(r => r.SprintGuid != Guid.Empty && !r.IsArchived).ToList();
            Archived = backlogs.Where(r => r.IsArchived).ToList();

            BacklogList = new BacklogListModel()
            {
                Backlogs = Backlog
            };
            PokeredList = new BacklogListModel()
            {
                Backlogs = Pokered
            };

            Loading = false;

            await base.OnInitializedAsync();
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
        }

        public async Task HandleSubmit() 
        {
            // The selection is read before the post, so the items moved afterwards are the ones
            // ticked when the submit started.
            var selected = Backlog.Where(r => r.Selected).ToList();
            var queryStringBuilder = new QueryStringBuilder("/Backlog/SubmitCards");

            var api = new PolicyTrackerBlazorApiBase(HttpClient);
            await api.PostAsync<BacklogListModel, BacklogListModel>(queryStringBuilder.ToString(), BacklogList, UserAuth?.CurrentUser?.JwtToken);
            
            foreach(var item in selected)
            {
                Backlog.Remove(item);
                // Selected is cleared as each item moves, so it is not still ticked in the pokered
                // list.
                item.Selected = false;
                Pokered.Add(item);
            }

            StateHasChanged();
        }

        public async Task ArchiveBacklog()
        {
            // Unlike HandleSubmit, this keeps the Selected flag on the items it moves.
            var toArchive = Pokered.Where(r => r.Selected).ToList();
            var queryStringBuilder = new QueryStringBuilder("/Backlog/ArchiveBacklog");

            var api = new PolicyTrackerBlazorApiBase(HttpClient);
            await api.PostAsync<Backlog, BacklogListModel>(queryStringBuilder.ToString(), PokeredList, UserAuth?.CurrentUser?.JwtToken);

            foreach (var item in toArchive)
            {
                Pokered.Remove(item);
                Archived.Add(item);
            }

            StateHasChanged();
        }

        public async Task SubmitAdjustedScore(Backlog backlog)
        {
            var api = new PolicyTrackerBlazorApiBase(HttpClient);
            var queryStringBuilder = new QueryStringBuilder("/Backlog/SubmitAdjustedScore");

            await api.PostAsync<Backlog, Backlog>(queryStringBuilder.ToString(), backlog, UserAuth?.CurrentUser?.JwtToken);
            // The toast appears only after the post returns without throwing.
            ToastService.ShowToast("Added to DevOps!", ToastLevelEnum.Success, 5000);

            StateHasChanged();  
        }

        public async Task RefreshVotes(Backlog backlog)
        {
            var api = new PolicyTrackerBlazorApiBase(HttpClient);
            var queryStringBuilder = new QueryStringBuilder("/Backlog/Get");
            queryStringBuilder.Add("BacklogGuid", backlog.BacklogGuid);
            // Only Estimates is copied from the fresh copy onto the shown object. Its other
            // fields, such as the score, keep their local values.
            var updatedBacklog = await api.GetAsync<Backlog>(queryStringBuilder.ToString(), UserAuth?.CurrentUser?.JwtToken);

            // Update the estimates
            backlog.Estimates = updatedBacklog.Estimates;

            // Notify Blazor to re-render
            StateHasChanged();
        }
    }
}
