/*
 * Tests the word puzzle board and the latest-word page. The board starts with three words, and the
 * tests add, search and edit words through modal fields found by id. Each test then reads the
 * saved word back from the store.
 */
using Bunit;
using Bunit.TestDoubles;
using Microsoft.Extensions.DependencyInjection;
using PolicyTracker.Service;
using PolicyTrackerBlazor.Client.Pages;

namespace PolicyTracker.Tests;

public class WordPuzzleTests : PageTest
{
    IRenderedComponent<WordPuzzlePage> Open()
    {
        var page = Render<WordPuzzlePage>();
        page.WaitForAssertion(() => Assert.Equal(3, page.FindAll("tbody tr").Count));
        return page;
    }

    [Fact]
    public async Task A_new_word_is_saved_with_todays_date()
    {
        var page = Open();

        await page.ClickOn("#addWord");
        await page.ChangeOn("#newWord", "DEDUCTIBLE");
        await page.ChangeOn("#newWordNote", "What the insured pays first");
        await page.ClickOn("#saveNewWord");

        // The wait for #wordSaved holds back the store check until the page shows the save.
        page.WaitForAssertion(() => page.Find("#wordSaved"));
        var saved = Store.Read(() => Store.WordPuzzles.Single(w => w.Word == "DEDUCTIBLE"));
        Assert.Equal("What the insured pays first", saved.WordNote);
        // The date is set by the save rather than typed, and it must equal the store's Today.
        Assert.Equal(Store.Today, saved.DateRan);
    }

    [Fact]
    public async Task The_search_keeps_only_matching_words()
    {
        var page = Open();

        await page.InputOn("#wordSearch", "Ren");

        // Ren matches only the third word, whose row id is word-3.
        var row = Assert.Single(page.FindAll("tbody tr"));
        Assert.Equal("word-3", row.Id);
    }

    [Fact]
    public async Task An_edit_opens_with_the_rows_values_and_saves_the_changed_word_keeping_the_date()
    {
        var page = Open();

        await page.ClickOn("#word-2 .edit-word");
        Assert.Equal("BINDER", page.Find("#editWordText").GetAttribute("value"));
        Assert.Equal("Temporary proof of coverage", page.Find("#editWordNote").GetAttribute("value"));
        // The date field shows the stored date in year-month-day form, the format an HTML date
        // input uses.
        Assert.Equal("2026-01-12", page.Find("#editDateRan").GetAttribute("value"));

        await page.ChangeOn("#editWordText", "BINDERS");
        await page.ClickOn("#updateWord");

        page.WaitForAssertion(() => Assert.Equal("BINDERS", Store.Read(() => Store.WordPuzzles.Single(w => w.WordPuzzleId == 2)).Word));
        var saved = Store.Read(() => Store.WordPuzzles.Single(w => w.WordPuzzleId == 2));
        Assert.Equal("Temporary proof of coverage", saved.WordNote);
        // Only the word was changed, so the note and the date must come back as they were.
        Assert.Equal(new DateTime(2026, 1, 12), saved.DateRan);
    }

    [Fact]
    public async Task The_latest_puzzle_page_shows_the_most_recent_word_and_leads_back_to_the_board()
    {
        var page = Render<WordPuzzlePageShow>();

        page.WaitForAssertion(() => Assert.Equal("RENEWAL", page.Find("#latestWord").TextContent));
        Assert.Equal("Continuing a policy for another term", page.Find("#latestWordNote").TextContent);
        // The page formats the date with the current culture's short date pattern, so the expected
        // text is built the same way.
        Assert.Equal(new DateTime(2026, 2, 20).ToShortDateString(), page.Find("#latestDateRan").TextContent);

        await page.ClickOn("#backToBoard");
        // The back button leads to the board's /WordPuzzle route.
        Assert.EndsWith("/WordPuzzle", Services.GetRequiredService<BunitNavigationManager>().Uri);
    }
}
