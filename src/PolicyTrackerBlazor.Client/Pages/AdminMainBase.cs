/*
 * Backs the admin landing page. OnInitializedAsync fills TitleCards with a fixed set of eight
 * navigation cards. OnSearch then filters them in place by flipping each card's IsVisible flag
 * instead of removing items. The list is state shared by the two methods, so OnSearch depends on
 * initialization having run first. Matching is a lowercase substring test on title or description,
 * and StateHasChanged is called so the markup re-reads the flags.
 */
using Microsoft.AspNetCore.Components;
using PolicyTrackerBlazor.Client.Shared;
using ZenvotraComponentLibraryEx.Services;
using ZenvotraComponentLibraryEx.Shared;

namespace PolicyTrackerBlazor.Client.Pages
{
    public class AdminMainBase : PolicyTrackerBlazorComponentBase
    {
        public bool Loading { get; set; } = false;

        [Inject]
        protected ToastService ToastService { get; set; }

        /// <summary>
        /// Holds the cards for the page's lifetime; OnSearch mutates these same objects, so
        /// visibility persists between searches.
        /// </summary>
        public List<TitleCard> TitleCards { get; set; }

        protected override async Task OnInitializedAsync()
        {
            Loading = true;
            // Employee Settings starts hidden, but OnSearch treats it like any other card: any
            // term found in its title or description makes it visible.
            TitleCards = new List<TitleCard>
            {
                new TitleCard
                {
                    Title = "Employee Settings",
                    Description = "Admin Tool to Edit Employee Settings/Data",
                    Navigation = "/EmployeeSettings",
                    IsVisible = false
                },

                new TitleCard
                {
                    Title = "Word Puzzle",
                    Description = "Word Puzzle Admin",
                    Navigation = "/WordPuzzle",
                    IsVisible = true
                },

                new TitleCard
                {
                    Title = "Releases",
                    Description = "Cards for the release notes",
                    Navigation = "/Releases",
                    IsVisible = true
                },

                new TitleCard
                {
                    Title = "Teams Settings",
                    Description = "Team Admin UI",
                    Navigation = "/TeamsSettings",
                    IsVisible = true
                },

                new TitleCard
                {
                    Title = "Error Log Report",
                    Description = "Admin Tool to Generate and View Reports for the Error Logs",
                    Navigation = "/ErrorLogReport",
                    IsVisible = true
                },

                new TitleCard
                {
                    Title = "Test 4",
                    Description = "This is a Test 4 Card",
                    Navigation = "/Test2",
                    IsVisible = true
                },

                new TitleCard
                {
                    Title = "Roles",
                    Description = "This is a Test 5 Card",
                    Navigation = "/Roles",
                    IsVisible = true
                },

                new TitleCard
                {
                    Title = "Features",
                    Description = "Admin Tool For Features",
                    Navigation = "/Features",
                    IsVisible = true
                }

            };

            Loading = false;
            await base.OnInitializedAsync();
        }

        public async Task HandleSubmit()
        {
            StateHasChanged();
        }

        public string SearchTerm { get; set; }
        

        /// <summary>
        /// Example: typing "log" matches only "Error Log Report" (its title), so that card shows
        /// and the other seven are hidden. An empty term matches every card, because any string
        /// contains the empty string, so clearing the box shows all eight, including Employee
        /// Settings.
        /// </summary>
        public async Task OnSearch(ChangeEventArgs e)
        {
            SearchTerm = e.Value.ToString().ToLower();
            var visibleItems = TitleCards.Where(x => x.Title.ToLower().Contains(SearchTerm) || x.Description.ToLower().Contains(SearchTerm)).ToList();
            // This predicate is the exact negation of the one above, so every card lands in
            // exactly one of the two lists.
            var invisibleItems = TitleCards.Where(x => !x.Title.ToLower().Contains(SearchTerm) && !x.Description.ToLower().Contains(SearchTerm)).ToList();
            foreach (var title in visibleItems)
            {
                title.IsVisible = true;
            }
            foreach (var title in invisibleItems)
            {
                title.IsVisible = false;
            }
            StateHasChanged();
        }

    }

    public class TitleCard
    {
        public string Title { get; set; }

        public string Description { get; set; }

        public string Navigation { get; set; }

        public bool IsVisible { get; set; }

        
    }
}
