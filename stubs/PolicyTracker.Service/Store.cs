// Stand-in for the PolicyTracker web API (not the real server): the in-memory store behind every endpoint,
// filled at start from SeedData.json. One instance per app (a DI singleton); one lock guards it.
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using ZenvotraApi.Shared;
using ZenvotraApi.Shared.DropdownItem;
using ZenvotraApi.Shared.Lookups;
using ZenvotraApi.Shared.Logging;
using ZenvotraApi.Shared.Planning;
using ZenvotraApi.Shared.Pulse;
using ZenvotraApi.Shared.Reports;
using ZenvotraApi.Shared.Shared;
using ZenvotraApi.Shared.Task;
using ZenvotraApi.Shared.Tfs;

namespace PolicyTracker.Service;

/// <summary>An employee's account: sign-in pair (when Password is set) and the links the admin pages edit.</summary>
public class AccountRec
{
    public Guid AccountGuid { get; set; }
    public string Email { get; set; } = "";
    public string Password { get; set; } = "";
    public string AdminPassword { get; set; } = "";
    public bool UseTwoFactorAuthentication { get; set; }
    public List<PermissionEnum> Permissions { get; set; } = new();
    public List<int> RoleIds { get; set; } = new();
    public List<Guid> QueueGuids { get; set; } = new();
    public List<Guid> PowerReportGuids { get; set; } = new();
}

public class RoleRec
{
    public int RoleId { get; set; }
    public string RoleName { get; set; } = "";
    public int AccountTypeId { get; set; }
    public List<int> PermissionIds { get; set; } = new();
}

/// <summary>A Pulse account with what only the server keeps (dashboard fields, whether it is still in Pulse).</summary>
public class PulseRec : PulseMyAccount
{
    public string Status { get; set; } = "";
    public string SubStatus { get; set; } = "";
    public string ProgramName { get; set; } = "";
    public int PolicyStatusId { get; set; }
    public int EffectiveInDays { get; set; }
    public DateTime EffectiveDate { get; set; }
    public bool InPulse { get; set; } = true;
}

public class DocRec : DocModel
{
    public string Text { get; set; } = "";
    public bool Archived { get; set; }
    public byte[] Bytes { get; set; } = [];
}

public class ErrorLogRec : ErrorLog
{
    public int DaysAgo { get; set; }
}

public class CardRec : CardModel
{
    public bool Sent { get; set; }
}

public class Store
{
    private readonly object _gate = new();
    private static readonly JsonSerializerOptions SeedOptions = new()
    {
        PropertyNameCaseInsensitive = true,
        ReadCommentHandling = JsonCommentHandling.Skip,
        AllowTrailingCommas = true,
        Converters = { new JsonStringEnumConverter() }
    };

    public List<AccountRec> Accounts { get; set; } = new();
    public List<Employee> Employees { get; set; } = new();
    public List<AccountType> AccountTypes { get; set; } = new();
    public List<DcatGroup> DcatGroups { get; set; } = new();
    public List<Office> Offices { get; set; } = new();
    public List<Position> Positions { get; set; } = new();
    public List<Timezone> Timezones { get; set; } = new();
    public List<EmployeeRenewalHandling> RenewalHandlings { get; set; } = new();
    public List<Permission> Permissions { get; set; } = new();
    public List<RoleRec> Roles { get; set; } = new();
    public List<Queue> Queues { get; set; } = new();
    public List<PowerReport> PowerReports { get; set; } = new();
    public List<Team> Teams { get; set; } = new();
    public List<Feature> Features { get; set; } = new();
    public List<FeatureGroup> FeatureGroups { get; set; } = new();
    public List<SiteProject> SiteProjects { get; set; } = new();
    public List<ErrorLogRec> ErrorLogs { get; set; } = new();
    public List<WordPuzzle> WordPuzzles { get; set; } = new();
    public string SprintName { get; set; } = "";
    public List<CardRec> ReleaseCards { get; set; } = new();
    public Guid CurrentSprintGuid { get; set; }
    public List<BacklogCard> BacklogCards { get; set; } = new();
    public List<Backlog> Backlogs { get; set; } = new();
    public List<PulseRec> PulseAccounts { get; set; } = new();
    public List<DocRec> Docs { get; set; } = new();
    public List<AccountPushSubscription> Subscriptions { get; set; } = new();

    [JsonIgnore] public string DocumentBaseUrl { get; set; } = "http://localhost:5080/";

    public static Store Load(IConfiguration config, IWebHostEnvironment env)
    {
        var path = Path.Combine(AppContext.BaseDirectory, "SeedData.json");
        if (!File.Exists(path)) path = Path.Combine(env.ContentRootPath, "SeedData.json");
        var s = JsonSerializer.Deserialize<Store>(File.ReadAllText(path), SeedOptions)!;
        var baseUrl = config["DocumentBaseUrl"] ?? s.DocumentBaseUrl;
        s.DocumentBaseUrl = baseUrl.EndsWith('/') ? baseUrl : baseUrl + "/";
        s.Prepare();
        return s;
    }

    /// <summary>Fills what the file leaves out: accounts for every employee, dates relative to today, doc bytes.</summary>
    private void Prepare()
    {
        foreach (var e in Employees.Where(e => Accounts.All(a => a.AccountGuid != e.EmployeeGuid)))
            Accounts.Add(new AccountRec { AccountGuid = e.EmployeeGuid, Email = (e.Login ?? "") + "@policytracker.test" });

        var utcToday = DateTime.UtcNow.Date;
        foreach (var l in ErrorLogs)
            l.ErrorDate = new DateTimeOffset(utcToday.AddDays(-l.DaysAgo).AddHours(6 + l.ErrorLogId % 12).AddMinutes(7 * l.ErrorLogId % 60), TimeSpan.Zero);

        foreach (var b in Backlogs)
        {
            if (b.Cards.Count == 0) b.Cards = Clone(BacklogCards);
            foreach (var est in b.Estimates) FillEstimate(b, est);
        }

        var today = Today;
        var now = DateTimeOffset.Now;
        foreach (var p in PulseAccounts)
        {
            p.EffectiveDate = today.AddDays(p.EffectiveInDays);
            if (p.LastLogin == default) p.LastLogin = now.AddDays(-2);
            for (int i = 0; i < p.PendingEmails.Count; i++)
                if (p.PendingEmails[i].SendDate == default) p.PendingEmails[i].SendDate = today.AddDays(3 * (i + 1));
            for (int i = 0; i < p.ChangesRequested.Count; i++)
                if (p.ChangesRequested[i].RequestAtZoned == default) p.ChangesRequested[i].RequestAtZoned = now.AddDays(-(i + 1));
            for (int i = 0; i < p.CompletedChangesRequested.Count; i++)
            {
                var c = p.CompletedChangesRequested[i];
                if (c.RequestAtZoned == default) c.RequestAtZoned = now.AddDays(-(i + 10));
                if (c.ComplatedAtZoned == default) c.ComplatedAtZoned = now.AddDays(-(i + 5));
            }
            for (int i = 0; i < p.Logs.Count; i++)
                if (p.Logs[i].Date == default) p.Logs[i].Date = now.AddDays(-(i + 1));
            for (int i = 0; i < p.Notes.Count; i++)
            {
                p.Notes[i].LinkingGuid = p.PolicyProspectGuid;
                if (p.Notes[i].StartTimeZoned == default) p.Notes[i].StartTimeZoned = now.AddDays(-(i + 1));
            }
        }

        foreach (var d in Docs)
        {
            d.Bytes = Encoding.UTF8.GetBytes(d.Text);
            SetDocPaths(d);
        }
    }

    // ---- locking and copying: every answer is a copy, so the stored objects never leave the lock ----

    /// <summary>Today's local date with no time-zone kind, so it travels in JSON without an offset.</summary>
    public static DateTime Today => DateTime.SpecifyKind(DateTime.Today, DateTimeKind.Unspecified);

    public static T Clone<T>(T value) => JsonSerializer.Deserialize<T>(JsonSerializer.SerializeToUtf8Bytes(value))!;

    /// <summary>Runs f under the lock and answers a copy of its result.</summary>
    public T Read<T>(Func<T> f)
    {
        lock (_gate) return Clone(f());
    }

    /// <summary>Runs f under the lock and answers its result as is (bool answers, IResults built inside).</summary>
    public T Do<T>(Func<T> f)
    {
        lock (_gate) return f();
    }

    /// <summary>Runs f under the lock: 200 with a copy typed as T, or 404 when f finds nothing.</summary>
    public IResult One<T>(Func<T> f) where T : class
    {
        lock (_gate)
        {
            var r = f();
            return r is null ? Results.NotFound() : Results.Ok(Clone(r));
        }
    }

    // ---- helpers used by the endpoints (call them under the lock) ----

    public Employee Emp(Guid guid) => Employees.FirstOrDefault(e => e.EmployeeGuid == guid);
    public AccountRec Acct(Guid guid) => Accounts.FirstOrDefault(a => a.AccountGuid == guid);
    public string EmpName(Guid guid) => Emp(guid)?.EmployeeName ?? "";

    public List<EmployeeDropdownItem> Dropdown() =>
        Employees.Where(e => !e.IsDisabled).Select(e => new EmployeeDropdownItem { EmployeeGuid = e.EmployeeGuid, EmployeeName = e.EmployeeName }).ToList();

    public void FillEstimate(Backlog b, BacklogEstimate est)
    {
        est.BacklogGuid = b.BacklogGuid;
        est.VoterName = EmpName(est.EmployeeGuid);
        est.CardValue = b.Cards.FirstOrDefault(c => c.CardGuid == est.CardGuid)?.CardValue ?? "";
    }

    public void SetDocPaths(DocRec d)
    {
        d.DocPath = $"pulse/{d.FolderGuid}/{d.DocGuid}/{d.FileName}";
        d.CloudUrl = $"{DocumentBaseUrl}api/Doc/Download/{d.DocGuid}";
    }
}
