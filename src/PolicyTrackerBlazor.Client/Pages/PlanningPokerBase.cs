/*
 * Drives a planning-poker page for the signed-in user: it loads that user's sprint list, shows one
 * backlog item at a time, and lets the user estimate it, ask questions and answer them. Each
 * change is applied to the in-memory Backlog first and then posted to the API with the user's JWT.
 * CurrentComments and CurrentCardGuid mirror the user's estimate on the shown backlog, and
 * SetComments refreshes them whenever the estimate or the shown backlog changes. SwapBacklog and
 * NextBacklog move between items in SprintList, which OnInitializedAsync must fill first.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using PolicyTrackerBlazor.Client.Shared;
using PolicyTrackerBlazor.Shared.Models;
using ZenvotraApi.Shared;
using ZenvotraApi.Shared.Planning;
using ZenvotraTools.StringUtilities;

namespace PolicyTrackerBlazor.Client.Pages;

public class PlanningPokerBase : PolicyTrackerBlazorComponentBase
{
    public Backlog Backlog { get; set; } = new Backlog();

    public List<Backlog> SprintList { get; set; }

    public EditContext EditContext { get; set; }

    public BacklogQuestion NewQuestion { get; set; } = new BacklogQuestion();

    public BacklogAnswer NewAnswer { get; set; } = new BacklogAnswer();

    public string CurrentComments { get; set; }

    public ValidationMessageStore ValidationMessages { get; set; }

    public bool ShowAnswerForm { get; set; }

    public Guid CurrentQuestionGuid { get; set; }

    [Parameter]
    public Guid? BacklogGuid { get; set; } = null;
    
    [Parameter]
    public Guid? BacklogQuestionGuid { get; set; } = null;

    public Guid CurrentCardGuid { get; set; }

    protected override async Task OnInitializedAsync()
    {
        DataIsLoading = true;
        var queryStringBuilder = new QueryStringBuilder("/Backlog/GetSprintList");
        queryStringBuilder.Add("EmployeeGuid", UserAuth.CurrentUser.AccountGuid);

        var result = await new PolicyTrackerBlazorApiBase(HttpClient).GetAsync<IEnumerable<Backlog>>(queryStringBuilder.ToString(), UserAuth?.CurrentUser?.JwtToken);
        SprintList = result.ToList();
        
        // Without a question parameter the first sprint item is shown. With one, the item is
        // picked by BacklogGuid. An empty list or no match falls back to a blank Backlog.
        if (BacklogQuestionGuid == null)
        {
            Backlog = SprintList.FirstOrDefault() ?? new Backlog();
        }
        else
        {
            Backlog = SprintList.FirstOrDefault(s => s.BacklogGuid == BacklogGuid) ?? new Backlog();
        }

        if (BacklogQuestionGuid != null)
        {
            CurrentQuestionGuid = BacklogQuestionGuid.Value;
            ShowAnswerForm = true;
        }
        
        SetComments();

        DataIsLoading = false;
    }

    /// <summary>
    /// A null estimate posts nothing but still refreshes the comment fields and re-renders.
    /// </summary>
    public async Task SubmitEstimate(BacklogEstimate estimate)
    {
        if (estimate != null)
        {
            var queryStringBuilder = new QueryStringBuilder("/Backlog/SubmitEstimate");

            var api = new PolicyTrackerBlazorApiBase(HttpClient);

            foreach (var c in Backlog.Cards)
            {
                c.CardColor = "";
            }

            estimate.BacklogGuid = Backlog.BacklogGuid;
            estimate.EmployeeGuid = UserAuth.CurrentUser.AccountGuid;

            // Keeps at most one local estimate per employee: a second vote overwrites the card and
            // comment of the first instead of adding another. SetComments relies on this because
            // it uses SingleOrDefault.
            var currentEstimate = Backlog.Estimates.FirstOrDefault(a => a.EmployeeGuid == UserAuth.CurrentUser.AccountGuid);
            if (currentEstimate == null)
            {
                Backlog.Estimates.Add(estimate);
            }
            else
            {
                currentEstimate.BacklogGuid = estimate.BacklogGuid;
                currentEstimate.CardGuid = estimate.CardGuid;
                currentEstimate.Comment = estimate.Comment;
            }

            // The object posted is the passed-in estimate, not the existing local entry it was
            // copied into.
            await api.PostAsync<BacklogEstimate, BacklogEstimate>(queryStringBuilder.ToString(), estimate, UserAuth?.CurrentUser?.JwtToken);
        }

        SetComments();
        StateHasChanged();
    }

    public async Task ToggleAnswerForm(Guid questionGuid)
    {
        CurrentQuestionGuid = questionGuid;
        // Flips visibility rather than setting it. Clicking the same question twice closes the
        // form, and clicking another question while the form is open also closes it, though
        // CurrentQuestionGuid moves to the new one.
        ShowAnswerForm = !ShowAnswerForm;
    }

    public async Task HandleAddQuestion(BacklogQuestion question)
    {
        question.BacklogQuestionGuid = Guid.NewGuid();
        question.BacklogGuid = Backlog.BacklogGuid;
        question.AskerEmployeeGuid = UserAuth.CurrentUser.AccountGuid;

        Backlog.Questions.Add(question);
        NewQuestion = new BacklogQuestion();

        var queryStringBuilder = new QueryStringBuilder("/Backlog/AddQuestion");

        var api = new PolicyTrackerBlazorApiBase(HttpClient);
        await api.PostAsync<BacklogQuestion, BacklogQuestion>(queryStringBuilder.ToString(), question, UserAuth?.CurrentUser?.JwtToken);
        StateHasChanged();
    }

    public async Task HandleAddAnswer(Guid questionGuid)
    {
        var answer = new BacklogAnswer()
        {
            AnswererEmployeeGuid = UserAuth.CurrentUser.AccountGuid,
            BacklogAnswerGuid = Guid.NewGuid(),
            AnswerText = NewAnswer.AnswerText,
            BacklogQuestionGuid = questionGuid
        };

        // Single throws unless exactly one question on the shown backlog has this key.
        var question = Backlog.Questions.Single(q => q.BacklogQuestionGuid == questionGuid);
        question.Answers.Add(answer);

        var queryStringBuilder = new QueryStringBuilder("/Backlog/AddAnswer");

        var api = new PolicyTrackerBlazorApiBase(HttpClient);
        await api.PostAsync<BacklogAnswer, BacklogAnswer>(queryStringBuilder.ToString(), answer, UserAuth?.CurrentUser?.JwtToken);

        // The answer model is reset only after the post returns, so if the post throws, the typed
        // text stays in NewAnswer.
        NewAnswer = new BacklogAnswer();
        ShowAnswerForm = false;
        StateHasChanged();
    }

    public async Task SwapBacklog(Backlog backlog)
    {
        // Before leaving a backlog, the user's existing estimate is posted again when
        // CurrentComments is not blank. With no estimate, or with blank comments, nothing is sent.
        var estimate = Backlog.Estimates.SingleOrDefault(s => s.EmployeeGuid == UserAuth.CurrentUser.AccountGuid);
        if (estimate != null && !string.IsNullOrWhiteSpace(CurrentComments))
        {
            await SubmitEstimate(estimate);
        }

        Backlog = backlog;
        SetComments();

        StateHasChanged();
    }

    public async Task NextBacklog()
    {
        // Wraps around. With three items and the last one shown (index 2), it goes to index 0, as
        // it also does when the current item is not in the list. An empty list leaves the page
        // unchanged.
        var index = SprintList.FindIndex(b => b.BacklogGuid == Backlog.BacklogGuid);
        if (index != -1 && index < SprintList.Count - 1)
        {
            // Awaited, so a failed re-save reaches the caller instead of being lost.
            await SwapBacklog(SprintList[index + 1]);
        }
        else if (SprintList.Any())
        {
            await SwapBacklog(SprintList[0]);
        }
    }

    private void SetComments()
    {
        // SingleOrDefault throws if the shown backlog holds two estimates from this user. With
        // none, the comment becomes empty and the card becomes Guid.Empty.
        var estimate = Backlog.Estimates.SingleOrDefault(e => e.EmployeeGuid == UserAuth.CurrentUser.AccountGuid);
        CurrentComments = estimate?.Comment ?? "";
        CurrentCardGuid = estimate?.CardGuid ?? Guid.Empty;
    }
}
