/*
 * Tests the planning-poker voting page as the employee: casting and replacing a vote, asking and
 * answering questions, moving between sprint items and opening a question by route parameters.
 * Votes, questions and answers are checked in Store.Backlogs under the first item's GUID, and the
 * page is checked through its markup. Every test starts on that first item, whose heading the open
 * helper waits for.
 */
using AngleSharp.Dom;
using Bunit;
using PolicyTrackerBlazor.Client.Pages;

namespace PolicyTracker.Tests;

public class PlanningPokerTests : PageTest
{
    static readonly Guid FirstItem = Guid.Parse("ba000000-0000-0000-0000-000000000001");
    static readonly Guid SeededQuestion = Guid.Parse("9e000000-0000-0000-0000-000000000001");
    /// <summary>
    /// Employee account GUID; estimates and questions made after SignIn(EmployeeEmail, ...) carry
    /// it.
    /// </summary>
    static readonly Guid Employee = Guid.Parse("aaaaaaaa-0000-0000-0000-000000000002");

    async Task<IRenderedComponent<PlanningPoker>> OpenPoker()
    {
        await SignIn(EmployeeEmail, EmployeePassword);
        var page = Render<PlanningPoker>();
        page.WaitForAssertion(() => Assert.Contains("Filter the Pulse dashboard by program", page.Find("h3").TextContent));
        return page;
    }

    /// <summary>
    /// Trims the button text so that card values and labels match despite surrounding whitespace;
    /// First throws when no button matches.
    /// </summary>
    IElement Button(IRenderedComponent<PlanningPoker> page, string text) =>
        page.FindAll("button").First(b => b.TextContent.Trim() == text);

    [Fact]
    public async Task Voting_again_replaces_the_one_estimate_with_the_new_card_and_comment()
    {
        var page = await OpenPoker();
        await page.ClickOn(() => Button(page, "3"));
        await page.ChangeOn("textarea", "Mostly markup");
        await page.ClickOn(() => Button(page, "Vote"));
        // The first vote must be in the store before the page is rendered again, or the new render
        // would have nothing to show.
        page.WaitForAssertion(() => Assert.Contains(Store.Backlogs.Single(b => b.BacklogGuid == FirstItem).Estimates, e => e.EmployeeGuid == Employee));

        // Opened again, the page shows the stored vote; a second vote replaces it.
        page = Render<PlanningPoker>();
        page.WaitForAssertion(() => Assert.Equal("Mostly markup", page.Find("textarea").GetAttribute("value")));
        // The stored pick shows as the highlighted card.
        Assert.Contains("btn-primary", Button(page, "3").ClassName);
        await page.ClickOn(() => Button(page, "8"));
        await page.ChangeOn("textarea", "Tests take longer");
        await page.ClickOn(() => Button(page, "Vote"));

        page.WaitForAssertion(() =>
        {
            // The employee still has a single estimate after the second vote, and it holds the new
            // card and comment.
            var mine = Store.Backlogs.Single(b => b.BacklogGuid == FirstItem).Estimates.Where(e => e.EmployeeGuid == Employee).ToList();
            Assert.Single(mine);
            Assert.Equal(("8", "Tests take longer"), (mine[0].CardValue, mine[0].Comment));
        });
        // Two votes are counted: the employee's one, replaced rather than added, plus the one
        // estimate seeded for the item.
        page.WaitForAssertion(() => Assert.Contains("2 vote(s) so far", page.Markup));
    }

    [Fact]
    public async Task An_asked_question_is_stored_and_listed()
    {
        var page = await OpenPoker();

        await page.ChangeOn("#questionText", "Which programs count?");
        // Submits the form that encloses the question box instead of clicking a button.
        await page.On(() => page.Find("#questionText").Closest("form")!, e => e.SubmitAsync());

        page.WaitForAssertion(() => Assert.Contains(Store.Backlogs.Single(b => b.BacklogGuid == FirstItem).Questions,
            q => q.QuestionText == "Which programs count?" && q.AskerEmployeeGuid == Employee));
        page.WaitForAssertion(() => Assert.Contains("Which programs count?", page.Find(".accordion").TextContent));
    }

    [Fact]
    public async Task A_typed_answer_is_stored_and_shown_under_its_question()
    {
        var page = await OpenPoker();

        // Opens the answer form of the seeded question on the first item.
        await page.ClickOn(() => Button(page, "Add Answer"));
        await page.ChangeOn("#answerText", "Only for this browser.");
        await page.On(() => page.Find("#answerText").Closest("form")!, e => e.SubmitAsync());

        page.WaitForAssertion(() => Assert.Contains(
            Store.Backlogs.Single(b => b.BacklogGuid == FirstItem).Questions.Single(q => q.BacklogQuestionGuid == SeededQuestion).Answers,
            a => a.AnswerText == "Only for this browser."));
        page.WaitForAssertion(() => Assert.Contains("Only for this browser.", page.Find(".accordion-body").TextContent));
    }

    [Fact]
    public async Task Next_and_the_sprint_list_move_between_items()
    {
        var page = await OpenPoker();

        await page.ClickOn(() => Button(page, "Next"));
        // Next moves to the second sprint item and shows its description.
        page.WaitForAssertion(() => Assert.Equal("Remember the last error-log date", page.Find("h3").TextContent));
        Assert.Contains("Store the date in local storage", page.Markup);

        // The ordered sprint list links jump straight to an item by its title.
        await page.ClickOn(() => page.FindAll("ol a").Single(a => a.TextContent == "Export release notes as PDF"));
        page.WaitForAssertion(() => Assert.Equal("Export release notes as PDF", page.Find("h3").TextContent));
    }

    [Fact]
    public async Task A_draft_pick_and_comment_do_not_follow_to_the_next_item()
    {
        var page = await OpenPoker();
        await page.ClickOn(() => Button(page, "3"));
        await page.ChangeOn("textarea", "Draft only");

        await page.ClickOn(() => Button(page, "Next"));
        page.WaitForAssertion(() => Assert.Equal("Remember the last error-log date", page.Find("h3").TextContent));
        // The card pick and the comment were never voted, so they are dropped on moving to the
        // next item; with no card picked, the Vote button is disabled.
        Assert.DoesNotContain("btn-primary", Button(page, "3").ClassList);
        Assert.Equal("", page.Find("textarea").GetAttribute("value"));
        Assert.True(Button(page, "Vote").HasAttribute("disabled"));
    }

    [Fact]
    public async Task A_question_link_opens_that_question_and_its_answer_form()
    {
        await SignIn(EmployeeEmail, EmployeePassword);
        // The route parameters pick the item and the question, which then opens with its answer
        // form already visible.
        var page = Render<PlanningPoker>(p => p
            .Add(x => x.BacklogGuid, FirstItem)
            .Add(x => x.BacklogQuestionGuid, SeededQuestion));

        page.WaitForAssertion(() => Assert.DoesNotContain("collapse", page.Find($"#collapse{SeededQuestion}").ClassList));
        Assert.Contains("Yes, per user.", page.Find($"#collapse{SeededQuestion}").TextContent);
        Assert.NotNull(page.Find("#answerText"));

        // Add Answer toggles, so on an already open form it closes that form.
        await page.ClickOn(() => Button(page, "Add Answer"));
        Assert.Empty(page.FindAll("#answerText"));
    }
}
