// Stand-in for the PolicyTracker web API (not the real server): planning poker (backlog items, estimates,
// questions and answers) and its admin page.
using ZenvotraApi.Shared.Planning;

namespace PolicyTracker.Service;

public static class BacklogEndpoints
{
    public static void MapBacklogEndpoints(this WebApplication app)
    {
        // The items in poker; the employee guid does not narrow the list (every voter sees the sprint).
        app.MapGet("/api/Backlog/GetSprintList", (Store s, Guid? employeeGuid) => s.Read(() =>
            s.Backlogs.Where(b => b.SprintGuid != Guid.Empty && !b.IsArchived).ToList()));
        app.MapGet("/api/Backlog/GetAll", (Store s) => s.Read(() => s.Backlogs));
        app.MapGet("/api/Backlog/Get", (Store s, Guid backlogGuid) => s.One(() => s.Backlogs.FirstOrDefault(b => b.BacklogGuid == backlogGuid)));

        app.MapPost("/api/Backlog/SubmitEstimate", (Store s, BacklogEstimate body) => s.One(() =>
        {
            var b = s.Backlogs.FirstOrDefault(x => x.BacklogGuid == body.BacklogGuid);
            if (b is null) return null;
            var est = b.Estimates.FirstOrDefault(e => e.EmployeeGuid == body.EmployeeGuid);
            if (est is null)
            {
                est = new BacklogEstimate { EmployeeGuid = body.EmployeeGuid };
                b.Estimates.Add(est);
            }
            est.CardGuid = body.CardGuid;
            est.Comment = body.Comment ?? "";
            s.FillEstimate(b, est);
            return est;
        }));
        app.MapPost("/api/Backlog/AddQuestion", (Store s, BacklogQuestion body) => s.One(() =>
        {
            var b = s.Backlogs.FirstOrDefault(x => x.BacklogGuid == body.BacklogGuid);
            if (b is null) return null;
            var q = Store.Clone(body);
            if (q.BacklogQuestionGuid == Guid.Empty) q.BacklogQuestionGuid = Guid.NewGuid();
            q.Answers ??= new();
            b.Questions.RemoveAll(x => x.BacklogQuestionGuid == q.BacklogQuestionGuid);
            b.Questions.Add(q);
            return q;
        }));
        app.MapPost("/api/Backlog/AddAnswer", (Store s, BacklogAnswer body) => s.One(() =>
        {
            var q = s.Backlogs.SelectMany(b => b.Questions).FirstOrDefault(x => x.BacklogQuestionGuid == body.BacklogQuestionGuid);
            if (q is null) return null;
            var a = Store.Clone(body);
            if (a.BacklogAnswerGuid == Guid.Empty) a.BacklogAnswerGuid = Guid.NewGuid();
            q.Answers.Add(a);
            return a;
        }));

        // The posted waiting items with Selected join the current sprint.
        app.MapPost("/api/Backlog/SubmitCards", (Store s, BacklogListModel body) => s.Read(() =>
        {
            foreach (var posted in body.Backlogs.Where(x => x.Selected))
                if (s.Backlogs.FirstOrDefault(b => b.BacklogGuid == posted.BacklogGuid) is { } b && b.SprintGuid == Guid.Empty)
                    b.SprintGuid = s.CurrentSprintGuid;
            return body;
        }));
        // The posted poker items with Selected are archived; the answer is one Backlog (the last archived).
        app.MapPost("/api/Backlog/ArchiveBacklog", (Store s, BacklogListModel body) => s.Read(() =>
        {
            Backlog last = null;
            foreach (var posted in body.Backlogs.Where(x => x.Selected))
                if (s.Backlogs.FirstOrDefault(b => b.BacklogGuid == posted.BacklogGuid) is { } b)
                {
                    b.IsArchived = true;
                    last = b;
                }
            return last ?? new Backlog();
        }));
        app.MapPost("/api/Backlog/SubmitAdjustedScore", (Store s, Backlog body) => s.One(() =>
        {
            var b = s.Backlogs.FirstOrDefault(x => x.BacklogGuid == body.BacklogGuid);
            if (b is not null) b.AdjustedScore = body.AdjustedScore;
            return b;
        }));
    }
}
