/*
 * Backs the word puzzle admin page. It loads the puzzle list, opens one modal for adding or
 * editing a word, saves through WordPuzzleManager and flags list items by search text.
 * ShowModalAdd or ShowModalEdit must run first, since they set buttonName and the wordPuzzle
 * object that SaveNewWord and UpdateWordPuzzle send. After a successful save, modalIsVisible shows
 * a follow-up modal. Closing that modal, or a successful update, reloads the whole page at its
 * current address, which runs OnInitializedAsync again and fetches a fresh list.
 */
using System;
using System.Threading.Tasks;
using PolicyTrackerBlazor.Client.Managers;
using System.Linq;
using PolicyTrackerBlazor.Client.Shared;
using ZenvotraApi.Shared.Lookups;
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using ZenvotraComponentLibraryEx.Services;


namespace PolicyTrackerBlazor.Client.Pages
{
    public class WordPuzzlePageBase : PolicyTrackerBlazorComponentBase
    {

        [Inject]
        protected ToastService ToastService { get; set; }
        [Inject]
        public WordPuzzleManager WordPuzzleManager { get; set; }

        public List<WordPuzzle> WordPuzzlesForTheDay { get; set; } = new List<WordPuzzle>();
        public required bool Loading { get; set; }
        public WordPuzzle wordPuzzle { get; set; }
        public string buttonName { get; set; }
        public bool IsVisible { get; set; }
        public bool modalIsVisible { get; set; }
        public string ErrorMessage = "Error: Word and WordNote cannot be empty.";
        public bool Error = false;


        [Inject]
        private NavigationManager? NavigationManager { get; set; }
        public int wordPuzzleId { get; set; }

        public string word { get; set; }
        public string WordNote { get; set; }
        public DateTime DateRan { get; set; }
        public string SearchTerm { get; set; }


        protected override async Task OnInitializedAsync()
        {


            WordPuzzlesForTheDay = await WordPuzzleManager.GetWordPuzzle();
            
            // Loading turns false only once the fetch has returned.
            Loading = false;
            await base.OnInitializedAsync();
        }

        // modals for FOR THE DAY modal
        public void ShowModalAdd(string button, int wordPuzzleId)
        {

            IsVisible = true;
            buttonName = button;

            // Only the "addWord" button gets a blank puzzle; any other name opens the modal with
            // whatever wordPuzzle held before.
            if (buttonName == "addWord")
            {
                wordPuzzle = new WordPuzzle();
            }


            StateHasChanged();


        }

        public void ShowModalEdit(string button, int wordPuzzleId, string word, string wordNote)
        {

            IsVisible = true;
            buttonName = button;

            if (buttonName == "editWord")
            {
                this.word = word;
                this.WordNote = wordNote;
                // First throws InvalidOperationException when no listed puzzle has this id, so the
                // id must come from WordPuzzlesForTheDay. DateRan is looked up in the list because
                // the caller passes no date.
                DateRan = WordPuzzlesForTheDay.First(w => w.WordPuzzleId == wordPuzzleId).DateRan;
                wordPuzzle = new WordPuzzle
                {
                    WordPuzzleId = wordPuzzleId,
                    Word = word,
                    WordNote = wordNote,
                    DateRan = DateRan
                };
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
            string currentUri = NavManager.Uri;
            // forceLoad true reloads the whole page instead of routing within the client, so every
            // field here, including the list, starts over.
            NavManager.NavigateTo(currentUri, true);
            StateHasChanged();
        }

        // the creation of the filter and searching functions -- implemented to sort out words marked forthe day and its notes and have it come up as false or true after being saved
        // there are two separate properties for filtering and for storing data needed to save -- filter only shows true/for the day items on the cards
        public List<WordPuzzle> FilteredWordPuzzles
        {
            get
            {
                // A null or empty term returns the stored list itself. Any other term builds a new
                // list on each read, matching each lowercased Word against the already lowercased
                // SearchTerm; for example, "ca" keeps "Cat".
                if (string.IsNullOrEmpty(SearchTerm))
                {
                    return WordPuzzlesForTheDay;
                }

                return WordPuzzlesForTheDay.Where(wp => wp.Word.ToLower().Contains(SearchTerm))
                               .ToList();

            }
        }

        public async Task OnSearch(ChangeEventArgs e)
        {

            SearchTerm = e.Value.ToString().ToLower();


            // Items are flagged rather than removed: a word containing the term gets isPresent
            // false, and every other word gets true.
            List<WordPuzzle> filteredWordPuzzles = WordPuzzlesForTheDay.Where(wp => wp.Word.ToLower().Contains(SearchTerm)).ToList();
            List<WordPuzzle> unfilteredWordPuzzles = WordPuzzlesForTheDay.Where(wp => !wp.Word.ToLower().Contains(SearchTerm)).ToList();

            foreach (WordPuzzle word in filteredWordPuzzles)
            {
                word.isPresent = false;
            }

            foreach (WordPuzzle word in unfilteredWordPuzzles)
            {
                word.isPresent = true;
            }

            StateHasChanged();
        }

        #region Save New Word Puzzle
        public async Task<bool> SaveNewWord()
        {
            // wordPuzzle is sent as it was filled in the modal. On false, the method sets Error
            // and leaves the modals as they are.
            bool result = await WordPuzzleManager.SavedWordPuzzle(wordPuzzle);

            Console.WriteLine(result);

            if (result)
            {
                modalIsVisible = true;
            }
            else
            {
                Error = true; // Set Error to true if the condition is not met
            }

            return result;
            
        }

        #endregion

        #region UpdateWordPuzzle
        public async Task<bool> UpdateWordPuzzle()
        {
            // The edited page fields are copied onto the object built in ShowModalEdit, so that
            // method must have run with "editWord" first.
            wordPuzzle.Word = word;
            wordPuzzle.WordNote = WordNote;
            wordPuzzle.DateRan = DateRan;
            // The address is read before the await, so the reload below returns to the page that
            // started the update.
            String currentUri = NavManager.Uri;

            bool result = await WordPuzzleManager.UpdateWordPuzzle(wordPuzzle);

            if (result)
            {
                modalIsVisible = true;
                IsVisible = true;
                NavManager.NavigateTo(currentUri, true);
                StateHasChanged();
            }
            else
            {
                Error = true; // Set Error to true if the condition is not met
            }

            return result;
        }
        #endregion

        #region Show Puzzle Navigation Function
        public async Task ShowWordPuzzle()
        {
            StateHasChanged();
            // Navigates within the client, without forcing a reload, to the page that shows the
            // latest puzzle.
            NavManager.NavigateTo("/WordPuzzle/GetLatestWordPuzzle", false, false);
        }





        #endregion//Region ^






    }
}
