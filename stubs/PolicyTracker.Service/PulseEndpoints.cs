// Stand-in for the PolicyTracker web API (not the real server): the Pulse dashboard and account details,
// their e-mails, change requests, subjectivities and notes, and the account documents.
using Microsoft.AspNetCore.StaticFiles;
using ZenvotraApi.Shared;
using ZenvotraApi.Shared.Policy;
using ZenvotraApi.Shared.Pulse;

namespace PolicyTracker.Service;

public static class PulseEndpoints
{
    public static void MapPulseEndpoints(this WebApplication app)
    {
        // ---- Pulse ----
        app.MapGet("/api/Pulse/SetUpDashboard", (Store s) => s.Read(() => s.PulseAccounts.Where(r => r.InPulse).Select(r => new PulseDashboard
        {
            CarrierSubmissionGuid = r.CarrierSubmissionGuid,
            InsuredName = r.InsuredName,
            PrimaryRep = s.EmpName(r.AssignedEmployeeGuid),
            ProgramName = r.ProgramName,
            DateBandName = Band((r.EffectiveDate.Date - DateTime.Today).Days),
            Status = r.Status,
            SubStatus = r.SubStatus,
            EffectiveDate = r.EffectiveDate,
            UnderwriterSubStatusId = r.UnderwriterSubStatusId,
            PolicyStatusId = r.PolicyStatusId
        }).ToList()));
        app.MapGet("/api/Pulse/GetMyAccounts", (Store s, Guid employeeGuid) => s.Read(() =>
            s.PulseAccounts.Where(r => r.InPulse && r.AssignedEmployeeGuid == employeeGuid).Select(r => Details(s, r)).ToList()));
        app.MapGet("/api/Pulse/GetDetails", (Store s, Guid carrierSubmissionGuid) => s.One(() =>
            s.PulseAccounts.FirstOrDefault(r => r.CarrierSubmissionGuid == carrierSubmissionGuid) is { } r ? Details(s, r) : null));
        app.MapPost("/api/Pulse/CompleteSubjectivity", (Store s, Guid carrierSubmissionSubjectivityGuid) => s.One(() =>
        {
            var r = s.PulseAccounts.FirstOrDefault(a => a.SubjectivityList.Any(x => x.CarrierSubmissionSubjectivityGuid == carrierSubmissionSubjectivityGuid));
            if (r is null) return null;
            var sub = r.SubjectivityList.First(x => x.CarrierSubmissionSubjectivityGuid == carrierSubmissionSubjectivityGuid);
            sub.Status = "Received";
            sub.SubjectivityStatusId = 1;
            return Details(s, r);
        }));
        app.MapPost("/api/Pulse/RemoveFromPulse", (Store s, PulseMyAccount body) => s.One(() =>
        {
            if (Find(s, body) is not { } r) return null;
            r.InPulse = false;
            return Details(s, r);
        }));
        app.MapPost("/api/Pulse/SendInitialEmail", (Store s, PulseMyAccount body) => s.One(() =>
        {
            if (Find(s, body) is not { } r) return null;
            Details(s, r);
            r.Logs.Add(new DirectSendLog
            {
                To = r.AgentEmail,
                From = r.EmployeeEmail,
                Subject = $"Upcoming renewal: {r.InsuredName}",
                Body = $"<p>Hello {r.AgentName},</p><p>The policy for {r.InsuredName} renews on {r.EffectiveDate:d}. Please send us what is still open.</p><p>{r.EmployeeName}</p>",
                Date = DateTimeOffset.Now
            });
            r.UnderwriterSubStatusId = 3;
            r.SubStatus = "Initial Email Sent";
            return Details(s, r);
        }));
        app.MapPost("/api/Pulse/CompleteChange", (Store s, PolicyProspectChangeRequest body) => s.One(() =>
        {
            var r = s.PulseAccounts.FirstOrDefault(a => a.ChangesRequested.Any(c => c.PolicyProspectChangeRequestGuid == body.PolicyProspectChangeRequestGuid));
            if (r is null)
                return s.PulseAccounts.SelectMany(a => a.CompletedChangesRequested).FirstOrDefault(c => c.PolicyProspectChangeRequestGuid == body.PolicyProspectChangeRequestGuid);
            var change = r.ChangesRequested.First(c => c.PolicyProspectChangeRequestGuid == body.PolicyProspectChangeRequestGuid);
            r.ChangesRequested.Remove(change);
            change.CompletedByEmployeeGuid = body.CompletedByEmployeeGuid;
            change.ComplatedAtZoned = body.ComplatedAtZoned == default ? DateTimeOffset.Now : body.ComplatedAtZoned;
            r.CompletedChangesRequested.Add(change);
            return change;
        }));
        app.MapPost("/api/Pulse/SendEmail", (Store s, PulseEmailRequest body) => s.One(() =>
        {
            var r = s.PulseAccounts.FirstOrDefault(a => a.PolicyProspectGuid == body.PolicyProspectGuid);
            if (r is null) return null;
            Details(s, r);
            var log = new DirectSendLog
            {
                To = string.IsNullOrWhiteSpace(body.AgentEmail) ? r.AgentEmail : body.AgentEmail,
                From = string.IsNullOrWhiteSpace(body.EmployeeEmail) ? r.EmployeeEmail : body.EmployeeEmail,
                Subject = body.Subject ?? "",
                Body = body.Body ?? "",
                Date = DateTimeOffset.Now
            };
            r.Logs.Add(log);
            return log;
        }));
        app.MapPost("/api/Pulse/SavePendingEmail", (Store s, PendingEmail body) => s.One(() =>
        {
            var mail = s.PulseAccounts.SelectMany(a => a.PendingEmails).FirstOrDefault(m => m.PendingEmailGuid == body.PendingEmailGuid);
            if (mail is null) return null;
            mail.CustomizedSubject = body.CustomizedSubject ?? "";
            mail.CustomizedBody = body.CustomizedBody ?? "";
            return mail;
        }));

        // ---- documents and the download address that CloudUrl points at ----
        app.MapPost("/api/Doc/FullRenameDoc", (Store s, DocModel body) => s.One<DocModel>(() =>
        {
            var d = s.Docs.FirstOrDefault(x => x.DocGuid == body.DocGuid);
            if (d is null) return null;
            if (!string.IsNullOrWhiteSpace(body.FileName)) d.FileName = body.FileName.Trim();
            s.SetDocPaths(d);
            return d;
        }));
        app.MapPost("/api/Doc/FullArchiveDoc", (Store s, DocModel body) => s.One<DocModel>(() =>
        {
            var d = s.Docs.FirstOrDefault(x => x.DocGuid == body.DocGuid);
            if (d is not null) d.Archived = true;
            return d;
        }));
        app.MapPost("/api/Doc/UploadDoc", (Store s, DocModel body) => s.One<DocModel>(() =>
        {
            var d = new DocRec
            {
                DocGuid = Guid.NewGuid(),
                FolderGuid = body.FolderGuid,
                EmployeeGuid = body.EmployeeGuid,
                FileName = body.FileName ?? "",
                DocTypeId = body.DocTypeId,
                Bytes = body.FileData ?? []
            };
            s.SetDocPaths(d);
            s.Docs.Add(d);
            return d;
        }));
        app.MapGet("/api/Doc/Download/{docGuid:guid}", (Store s, Guid docGuid) => s.Do(() =>
        {
            var d = s.Docs.FirstOrDefault(x => x.DocGuid == docGuid);
            if (d is null) return Results.NotFound();
            if (!new FileExtensionContentTypeProvider().TryGetContentType(d.FileName, out var type)) type = "application/octet-stream";
            return Results.File(d.Bytes.ToArray(), type);
        }));

        // ---- notes ----
        app.MapPost("/api/Note/SaveNote", (Store s, Note body) => s.One(() =>
        {
            if (body.ActivityHistoryGuid == Guid.Empty)
            {
                var r = s.PulseAccounts.FirstOrDefault(a => a.PolicyProspectGuid == body.LinkingGuid);
                if (r is null) return null;
                var added = Store.Clone(body);
                added.ActivityHistoryGuid = Guid.NewGuid();
                if (added.StartTimeZoned == default) added.StartTimeZoned = DateTimeOffset.Now;
                added.EnteredByList = s.Dropdown();
                r.Notes.Add(added);
                return added;
            }
            var note = s.PulseAccounts.SelectMany(a => a.Notes).FirstOrDefault(n => n.ActivityHistoryGuid == body.ActivityHistoryGuid);
            if (note is null) return null;
            note.ActionByGuid = body.ActionByGuid;
            note.Regarding = body.Regarding ?? "";
            note.IsAutogenerated = body.IsAutogenerated;
            if (body.StartTimeZoned != default) note.StartTimeZoned = body.StartTimeZoned;
            note.EnteredByList = s.Dropdown();
            return note;
        }));
        app.MapPost("/api/Note/DeleteNote", (Store s, Guid activityHistoryGuid, Note body) => s.Read(() =>
        {
            foreach (var r in s.PulseAccounts) r.Notes.RemoveAll(n => n.ActivityHistoryGuid == activityHistoryGuid && activityHistoryGuid != Guid.Empty);
            return body;
        }));
    }

    private static string Band(int days) =>
        days <= 9 ? "-10 Days" : days <= 29 ? "10 Days" : days <= 44 ? "30 Days" : days <= 59 ? "45 Days" : days <= 89 ? "60 Days" : "90+ Days";

    /// <summary>A posted account is found by its PolicyProspectGuid (or, failing that, its carrier submission).</summary>
    private static PulseRec Find(Store s, PulseMyAccount body) =>
        s.PulseAccounts.FirstOrDefault(r => r.PolicyProspectGuid == body.PolicyProspectGuid && body.PolicyProspectGuid != Guid.Empty)
        ?? s.PulseAccounts.FirstOrDefault(r => r.CarrierSubmissionGuid == body.CarrierSubmissionGuid && body.CarrierSubmissionGuid != Guid.Empty);

    /// <summary>Fills the account's computed parts (assigned employee, dropdowns, documents not archived).</summary>
    private static PulseMyAccount Details(Store s, PulseRec r)
    {
        r.EmployeeName = s.EmpName(r.AssignedEmployeeGuid);
        r.EmployeeEmail = s.Acct(r.AssignedEmployeeGuid)?.Email ?? "";
        r.EmployeeDropdownItems = s.Dropdown();
        foreach (var n in r.Notes)
        {
            n.LinkingGuid = r.PolicyProspectGuid;
            n.EnteredByList = s.Dropdown();
        }
        r.Docs = new Menu
        {
            Docs = s.Docs.Where(d => d.FolderGuid == r.CarrierSubmissionGuid && !d.Archived).Select(d => Store.Clone<DocModel>(d)).ToList()
        };
        return r;
    }
}
