using System.Threading.Tasks;
using System;
using System.Collections.Generic;
using System.Linq;
using PolicyTrackerBlazor.Client.Managers;
using PolicyTrackerBlazor.Client.Shared;
using ZenvotraComponentLibraryEx.Services;
using Microsoft.AspNetCore.Components;
using ZenvotraApi.Shared;

namespace PolicyTrackerBlazor.Client.Pages
{

    /// <summary>
    /// Code-behind for the team membership page: Members holds the employees already on the team,
    /// Employees holds every employee with IsChecked marking membership, and NewMembers collects
    /// only the additions picked in the edit modal.
    /// </summary>
    public class TeamMembersSettingsBase : PolicyTrackerBlazorComponentBase
    {
        [Inject]
        protected ToastService ToastService { get; set; }
        [Inject]
        public TeamManager TeamManager { get; set; }
        [Inject]
        public EmployeeManager EmployeeManager { get; set; }

        public List<TeamEmployee> Members { get; set; } = new List<TeamEmployee>();
        public List<TeamEmployee> NewMembers { get; set; } = new List<TeamEmployee>(); // this is for the EditMembership modal -- this variable is used to track the new members added in bulk.
        public List<TeamEmployee> Employees { get; set; } = new List<TeamEmployee>();




        public required bool Loading { get; set; }

        public string SearchTerm { get; set; }
        public string SearchEmployeesTerm { get; set; }
        public bool EditMembershipModalIsVisible { get; set; }



        // track the team name for use with the edit modal
        public string TeamName { get; set; }

        [Parameter]
        public Guid TeamGuid { get; set; }





        protected override async Task OnInitializedAsync()
        {

            // The team name is loaded once here, so a rename made elsewhere shows only after the
            // page is reloaded.
            Team currentTeam = await TeamManager.GetTeam(TeamGuid);
            TeamName = currentTeam.TeamName;

            // this is for editing membership
            await FetchEmployees();

            await base.OnInitializedAsync();
            StateHasChanged();
        }

        private async Task FetchEmployees()
        {
            List<Employee> employees = await EmployeeManager.GetEmployees();
            // fetching employee details to sync members list with employees list

            

            Employees = employees.Select(a => {
                // An employee counts as a member when this team's guid appears in their
                // TeamGuidList, so Members is derived from employee data rather than fetched
                // separately.
                bool isChecked = a.TeamGuidList.Contains(TeamGuid);
                
                return new TeamEmployee
                {
                    EmployeeGuid = a.EmployeeGuid,
                    Name = a.EmployeeName,
                    IsChecked = isChecked
                };
            }).OrderBy(x => x.Name).ToList();
            

            // Members holds the same TeamEmployee objects as Employees, so toggling a checkbox on
            // one list also changes IsChecked in the other.
            Members = Employees.Where(a => a.IsChecked).OrderBy(x => x.Name).ToList();
            
        }





        // edit membership modals
        public void EditMembership()
        {
            EditMembershipModalIsVisible = true;
            StateHasChanged();
        }

        //batch update function for add and remove -- this was the only way this would work because of how the assigned members list and step list use the same data
        public async Task AddAndDeleteMembers()
        {

            // Deleting members
            List<TeamEmployee> deletedMembers = new List<TeamEmployee>();

            // A member whose box was unchecked in the modal is removed; this works because Members
            // shares its objects with Employees and so sees the modal's changes.
            foreach (TeamEmployee member in Members)
            {
                if (!member.IsChecked)
                {
                    deletedMembers.Add(new TeamEmployee
                    {
                        EmployeeGuid = member.EmployeeGuid
                    });
                }
            }

            // Removal and addition are two separate calls, so if one succeeds and the other fails,
            // the server keeps that partial change while the modal stays open.
            bool resultRemove = await TeamManager.DeleteMembers(TeamGuid, deletedMembers);


            // Save new members
            bool resultAdd = await TeamManager.AddMembers(TeamGuid, NewMembers);

            // On failure NewMembers is kept, so a retry sends the same additions again.
            if (resultAdd && resultRemove)
            {
                EditMembershipModalIsVisible = false;
                NewMembers = new List<TeamEmployee>();
                
                // A refetch rebuilds both lists from the server, which clears any leftover
                // IsDisabled or IsEmployeeDisabled flags set by the searches.
                await FetchEmployees();
                StateHasChanged();
            }

        }
        public void ModalClose()
        {
            EditMembershipModalIsVisible = false;
            StateHasChanged();
        }

        // this function handles the checking of a checkbox in the form -- adding them to the bulk members list if not already a part of the initial list -- this list is used to handle new members only
        public void onChangeCheckbox(TeamEmployee employee)
        {
            // toggle the current employee state
            employee.IsChecked = !employee.IsChecked;

            // The toggle runs first, so IsChecked here is the new state.
            if (employee.IsChecked is true)
            {
                foreach (var member in Members)
                {
                    // Existing members are matched by guid, so two employees with the same name
                    // stay apart.
                    if (member.EmployeeGuid == employee.EmployeeGuid)
                    {
                        return;
                    }
                }
                NewMembers.Add(new TeamEmployee
                {
                    EmployeeGuid = employee.EmployeeGuid
                });
            }
            else
            {
                // Unchecking removes every pending add for this guid; an existing member is left
                // out of NewMembers and is handled by the delete pass instead.
                NewMembers.RemoveAll(m => m.EmployeeGuid == employee.EmployeeGuid);
            }

        }

        public async Task OnSearch(ChangeEventArgs e)
        {

            // The term is lowercased once, and each name is lowercased before comparing, so the
            // match ignores case; an empty term matches every name.
            SearchTerm = e.Value.ToString().ToLower();


            // A member matching the term is enabled and any other is disabled; for example, the
            // term "an" keeps "Dana" enabled and disables "Lee".
            List<TeamEmployee> filteredMembers = Members.Where(x => x.Name.ToLower().Contains(SearchTerm)).ToList();
            List<TeamEmployee> unfilteredMembers = Members.Where(x => !x.Name.ToLower().Contains(SearchTerm)).ToList();

            foreach (TeamEmployee teamEmployee in filteredMembers)
            {
                teamEmployee.IsDisabled = false;
            }

            foreach (TeamEmployee teamEmployee in unfilteredMembers)
            {
                teamEmployee.IsDisabled = true;
            }

            StateHasChanged();
        }


        public async Task OnEmployeesSearch(ChangeEventArgs e)
        {
            // This search sets IsEmployeeDisabled, a separate flag from the member search, so the
            // two filters don't overwrite each other.
            SearchEmployeesTerm = e.Value.ToString().ToLower();

            List<TeamEmployee> filteredEmployees = Employees.Where(x => x.Name.ToLower().Contains(SearchEmployeesTerm)).ToList();
            List<TeamEmployee> unfilteredEmployees = Employees.Where(x => !x.Name.ToLower().Contains(SearchEmployeesTerm)).ToList();

            foreach (TeamEmployee teamEmployee in filteredEmployees)
            {
                teamEmployee.IsEmployeeDisabled = false;
            }

            foreach (TeamEmployee teamEmployee in unfilteredEmployees)
            {
                teamEmployee.IsEmployeeDisabled = true;
            }

            StateHasChanged();

        }
    }
}
