/*
 * Backs the page that shows the most recent word puzzle: it fetches that puzzle on load and offers
 * a modal whose close leads back to the word puzzle route.
 */
using System;
using System.Threading.Tasks;
using PolicyTrackerBlazor.Client.Managers;
using PolicyTrackerBlazor.Client.Shared;
using ZenvotraApi.Shared.Lookups;
using Microsoft.AspNetCore.Components;
using ZenvotraComponentLibraryEx.Services;

namespace PolicyTrackerBlazor.Client.Pages
{
    public class WordPuzzleShowPageBase : PolicyTrackerBlazorComponentBase
    {
        [Inject]
        protected ToastService ToastService { get; set; }
        [Inject]
        public WordPuzzleManager WordPuzzleManager { get; set; }


        public required bool Loading { get; set; }
        public WordPuzzle wordPuzzle { get; set; }
        public string buttonName { get; set; }
        public bool IsVisible { get; set; }
        public bool modalIsVisible { get; set; }
        public string ErrorMessage { get; set; }


        [Inject]
        private NavigationManager? NavigationManager { get; set; }
        [Parameter]
        public int wordPuzzleId { get; set; }


        protected override async Task OnInitializedAsync()
        {


            // wordPuzzle stays null until this call returns, so the first render, which happens at
            // the await, must allow for a null puzzle.
            wordPuzzle = await WordPuzzleManager.GetLatestWordPuzzle();
            
            await base.OnInitializedAsync();


        }
        public void ShowModal(string button)
        {

            IsVisible = true;
            buttonName = button;

            if (buttonName == "addWord")
            {
                // Choosing "addWord" replaces the fetched puzzle on screen with a blank one.
                wordPuzzle = new WordPuzzle();
            }

            StateHasChanged();

        }

        public void Hide()
        {
            IsVisible = false;
            StateHasChanged();
        }
        public void modalClose()
        {
            modalIsVisible = false;
            // The relative path resolves against the app's base address, using routing within the
            // client and adding a history entry.
            NavManager.NavigateTo("WordPuzzle", false, false);
            StateHasChanged();
        }

    }
}
