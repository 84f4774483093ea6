/*
 * Backs the team settings page. It loads the teams sorted by name, opens add, edit and delete
 * modals, sends each change through TeamManager, and greys out teams that don't match the search
 * text. Each modal has its own visibility flag. An open call stores what the later action needs
 * (EditTeamName and TeamDetails for edits, SelectedTeamToDelete for deletes), so each action must
 * follow its open call. Add and delete reload the list from the server on success, and a false
 * result leaves that modal open.
 */
using System.Threading.Tasks;
using PolicyTrackerBlazor.Client.Managers;
using System.Linq;
using System.Collections.Generic;
using PolicyTrackerBlazor.Client.Shared;
using ZenvotraComponentLibraryEx.Services;
using System;
using System.Numerics;
using Microsoft.AspNetCore.Components;
using ZenvotraApi.Shared;





namespace PolicyTrackerBlazor.Client.Pages
{
    public class TeamSettingsBase : PolicyTrackerBlazorComponentBase
    {

        [Inject]
        protected ToastService ToastService { get; set; }
        [Inject]
        public TeamManager TeamManager { get; set; }
        public List<Team> Teams { get; set; } = new List<Team>();


        public required bool Loading { get; set; }

        public Team TeamDetails { get; set; }


        public string SearchTerm { get; set; }
        public string NewTeam { get; set; }

        public string EditTeamName { get; set; }
        public Team SelectedTeamToDelete { get; set; }




        public bool AddTeamModalIsVisible { get; set; }
        public bool EditTeamModalIsVisible { get; set; }
        public bool DeleteTeamModalIsVisible { get; set; }

















        protected override async Task OnInitializedAsync()
        {

            Teams = await GetTeams();
            await base.OnInitializedAsync();
            StateHasChanged();
        }






        // modals
        public void OpenNewTeamModal()
        {
            AddTeamModalIsVisible = true;
            StateHasChanged();
        }

        /// <summary>
        /// EditTeamName is a separate copy of the name, so typing in the edit box doesn't touch the
        /// team until UpdateTeamName runs.
        /// </summary>
        public void OpenEditModal(string teamName, Team team)
        {
            EditTeamName = teamName;
            EditTeamModalIsVisible = true;
            TeamDetails = team;
            StateHasChanged();

        }

        public void OpenDeleteModal(Team team)
        {
            DeleteTeamModalIsVisible = true;
            SelectedTeamToDelete = team;
            StateHasChanged();
        }

        public void ViewTeamMembers(Guid teamGuid)
        {
            StateHasChanged();
            // Navigates within the client, without forcing a reload and adding a history entry, to
            // the member page for this team's guid.
            NavManager.NavigateTo($"TeamMembersSettings/{teamGuid}", false, false);
        }
        // for all of these card functions, each calls the api and then subsequently gets its list again, and finally closes the modal associated
        #region Team Functions
        // editing teams
        public async Task<bool> UpdateTeamName()
        {
            // The new name is written onto TeamDetails itself. When the caller passed an item from
            // Teams, the card shows the new name without a refetch. The list keeps its earlier
            // sort position, and the object keeps the new name even if the call returns false.
            TeamDetails.TeamName = EditTeamName;
            bool result = await TeamManager.UpdateTeamName(TeamDetails.TeamGuid, TeamDetails);
            if (result)
            {
                EditTeamModalIsVisible = false;
                StateHasChanged();
            }
            return result;
        }

        // adding teams
        public async Task<bool> AddNewTeam()
        {
            // The guid is created here on the client and sent both as the key argument and inside
            // the team body.
            Team newTeam = new Team
            {
                TeamName = NewTeam,
                TeamGuid = Guid.NewGuid()
            };

            bool result = await TeamManager.AddTeam(newTeam.TeamGuid, newTeam);
            if (result)
            {

                Teams = await GetTeams();
                NewTeam = string.Empty;
                AddTeamModalIsVisible = false;
                StateHasChanged();

            }

            return result;
        }

        // get teams
        public async Task<List<Team>> GetTeams()
        {
            // Sorting here means every load and reload shows the teams in alphabetical order of
            // TeamName.
            return (await TeamManager.GetTeams()).OrderBy(t => t.TeamName).ToList();
        }

        // delete teams
        public async Task<bool> DeleteTeam()
        {

            // this is for the rules to determine if there are any members in the list

            List<TeamEmployee> members = await TeamManager.GetMembersGuid(SelectedTeamToDelete.TeamGuid);


            // The member list is fetched just before this call, so the delete request carries the
            // team's current members.
            bool result = await TeamManager.DeleteTeam(SelectedTeamToDelete.TeamGuid, members);
            if (result)
            {

                Teams = await GetTeams();
                DeleteTeamModalIsVisible = false;
                StateHasChanged();
            }

            return result;
        }

        public void ModalClose(string modalName)
        {
            // Any name other than the two checked here closes the delete modal, for example
            // "deleteTeamModal" or a misspelt "addteamModal".
            if(modalName == "addTeamModal"){
                AddTeamModalIsVisible = false;
            } else if(modalName == "editTeamModal"){
                EditTeamModalIsVisible = false;
            } else {
                DeleteTeamModalIsVisible = false;
            }
            
            StateHasChanged();
        }

        public async Task OnSearch(ChangeEventArgs e)
        {

            // Both the term and each name are lowercased, so "dev" matches "DevOps". An empty term
            // matches every team because Contains("") is true, which enables them all again.
            // e.Value and each TeamName must be non-null, or this throws.
            SearchTerm = e.Value.ToString().ToLower();


            List<Team> filteredTeams = Teams.Where(x => x.TeamName.ToLower().Contains(SearchTerm)).ToList();
            List<Team> unfilteredTeams = Teams.Where(x => !x.TeamName.ToLower().Contains(SearchTerm)).ToList();

            foreach (Team team in filteredTeams)
            {
                team.IsDisabled = false;
            }

            foreach (Team team in unfilteredTeams)
            {
                team.IsDisabled = true;
            }

            StateHasChanged();
        }




        #endregion//Region of Team Functions

    }

}
