// Stand-in for the PolicyTracker web API (not the real server): sign-in, security, employees, lookups,
// roles and permissions, teams, features, error logs, word puzzles, release notes, push subscriptions.
using System.Globalization;
using System.Security.Claims;
using System.Text.Json;
using Microsoft.AspNetCore.Mvc;
using ZenvotraApi.Shared;
using ZenvotraApi.Shared.Auth;
using ZenvotraApi.Shared.Lookups;
using ZenvotraApi.Shared.Reports;
using ZenvotraApi.Shared.Security;
using ZenvotraApi.Shared.Shared;
using ZenvotraApi.Shared.Task;

namespace PolicyTracker.Service;

public class LoginRequest
{
    public string Email { get; set; }
    public string PasswordHash { get; set; }
}

public static class AdminEndpoints
{
    private record ResultModel(bool Success, string Message);

    private static readonly JsonSerializerOptions CaseInsensitive = new() { PropertyNameCaseInsensitive = true };

    public static void MapAdminEndpoints(this WebApplication app)
    {
        // ---- sign-in ----
        app.MapPost("/api/Authentication/Login", (Store s, LoginRequest body) => s.Do(() =>
        {
            var acct = s.Accounts.FirstOrDefault(a => a.Password != "" && a.Password == body?.PasswordHash
                && string.Equals(a.Email, body?.Email?.Trim(), StringComparison.OrdinalIgnoreCase));
            var emp = acct is null ? null : s.Emp(acct.AccountGuid);
            if (acct is null || emp is null || emp.IsDisabled) return Results.Unauthorized();
            var claims = new List<ApplicationClaim> { new() { Type = ClaimTypes.Role, Value = "Employee" } };
            claims.AddRange(s.Roles.Where(r => acct.RoleIds.Contains(r.RoleId))
                .Select(r => new ApplicationClaim { Type = ClaimTypes.Role, Value = r.RoleName }));
            return Results.Ok(new ApplicationUser
            {
                JwtToken = Guid.NewGuid().ToString("N"),
                JwtTokenExpiration = DateTime.UtcNow.AddHours(8),
                AccountGuid = acct.AccountGuid,
                Email = acct.Email,
                FirstName = emp.FirstName,
                LastName = emp.LastName,
                Permissions = acct.Permissions.ToList(),
                Claims = claims
            });
        }));

        // ---- security ----
        app.MapGet("/api/Security/GetAccountAsync", (Store s, Guid accountGuid) =>
            s.One(() => s.Acct(accountGuid) is { } a ? new Account { AccountGuid = a.AccountGuid, UseTwoFactorAuthentication = a.UseTwoFactorAuthentication } : null));
        app.MapPut("/api/Security/ChangeEmployeePassword", (Store s, EmployeePasswordUpdate body) =>
            SetPassword(s, body.AccountGuid, body.NewPassword, (a, p) => a.Password = p, "Password changed."));
        app.MapPut("/api/Security/SaveAdminPassword", (Store s, AdminPasswordUpdate body) =>
            SetPassword(s, body.AccountGuid, body.NewPassword, (a, p) => a.AdminPassword = p, "Admin password saved."));
        app.MapPut("/api/Security/UpdateTwoFactorAuthentication", (Store s, Account body) =>
            EditAccount(s, body.AccountGuid, a => a.UseTwoFactorAuthentication = !a.UseTwoFactorAuthentication));

        // ---- employees and their lookups ----
        app.MapGet("/api/AccountType/GetAccountTypes", (Store s) => s.Read(() => s.AccountTypes));
        app.MapGet("/api/DcatGroup/GetDcatGroups", (Store s) => s.Read(() => s.DcatGroups));
        app.MapGet("/api/DcatGroup/GetDcatGroupForAdminEditor", (Store s, Guid dcatGroupGuid) =>
            s.One(() => s.DcatGroups.FirstOrDefault(d => d.DcatGroupGuid == dcatGroupGuid)));
        app.MapGet("/api/Office/GetOffices", (Store s) => s.Read(() => s.Offices));
        app.MapGet("/api/Position/GetPositions", (Store s) => s.Read(() => s.Positions));
        app.MapGet("/api/RenewalHandling/GetRenewalHandlings", (Store s) => s.Read(() => s.RenewalHandlings));
        app.MapGet("/api/Timezone/GetTimezones", (Store s) => s.Read(() => s.Timezones));
        app.MapGet("/api/Employee/GetEmployees", (Store s) => s.Read(() => s.Employees));
        app.MapGet("/api/Employee/GetEmployeeForAdminEditor", (Store s, Guid employeeGuid) => s.One(() => s.Emp(employeeGuid)));
        app.MapPut("/api/Employee/UpdateEmployeeDetails", (Store s, Guid employeeGuid, Employee body) => s.Do(() =>
        {
            int i = s.Employees.FindIndex(e => e.EmployeeGuid == employeeGuid);
            if (i < 0) return false;
            var copy = Store.Clone(body);
            copy.EmployeeGuid = employeeGuid;
            copy.TeamGuidList = s.Employees[i].TeamGuidList; // teams change through the Team endpoints
            s.Employees[i] = copy;
            return true;
        }));

        // ---- queues, power reports, roles per account ----
        app.MapGet("/api/Queue/GetAllSharedQueues", (Store s, Guid employeeGuid) => s.Read(() =>
            s.Queues.Select(q => new Queue { QueueGuid = q.QueueGuid, QueueName = q.QueueName, isChecked = s.Acct(employeeGuid)?.QueueGuids.Contains(q.QueueGuid) == true })));
        app.MapPost("/api/Queue/UpdateSelectedQueues", (Store s, Guid accountGuid, List<Queue> body) =>
            EditAccount(s, accountGuid, a => a.QueueGuids = body.Where(q => q.isChecked).Select(q => q.QueueGuid).Distinct().ToList()));
        app.MapGet("/api/PowerReport/GetAllPowerReports", (Store s, Guid employeeGuid) => s.Read(() =>
            s.PowerReports.Select(r => new PowerReport { PowerReportGuid = r.PowerReportGuid, PowerReportName = r.PowerReportName, IsChecked = s.Acct(employeeGuid)?.PowerReportGuids.Contains(r.PowerReportGuid) == true })));
        app.MapPost("/api/PowerReport/UpdateSelectedPowerReports", (Store s, Guid accountGuid, List<PowerReport> body) =>
            EditAccount(s, accountGuid, a => a.PowerReportGuids = body.Where(r => r.IsChecked).Select(r => r.PowerReportGuid).Distinct().ToList()));
        app.MapGet("/api/Role/GetAllRoles", (Store s, Guid employeeGuid) => s.Read(() =>
            s.Roles.Select(r => ToRole(s, r, s.Acct(employeeGuid)?.RoleIds.Contains(r.RoleId) == true))));
        app.MapPost("/api/Role/UpdateSelectedRoles", (Store s, Guid accountGuid, List<Role> body) =>
            EditAccount(s, accountGuid, a => a.RoleIds = body.Where(r => r.IsChecked).Select(r => r.RoleId).Distinct().ToList()));

        // ---- roles and permissions ----
        app.MapGet("/api/Role/GetAllRolesAndPermissions", (Store s) => s.Read(() => s.Roles.Select(r => ToRole(s, r, false))));
        app.MapPut("/api/Role/UpdateRolePermissions", (Store s, RolePermissionUpdateModel body) => s.Do(() =>
        {
            var role = s.Roles.FirstOrDefault(r => r.RoleId == body.RoleId);
            if (role is null) return false;
            role.PermissionIds = body.PermissionIds.Where(id => s.Permissions.Any(p => p.PermissionId == id)).Distinct().ToList();
            return true;
        }));
        app.MapPost("/api/Role/AddRole", (Store s, Role body) => s.Do(() =>
        {
            if (string.IsNullOrWhiteSpace(body.RoleName) || s.AccountTypes.All(t => t.AccountTypeId != body.AccountType?.AccountTypeId)) return false;
            s.Roles.Add(new RoleRec { RoleId = s.Roles.Select(r => r.RoleId).DefaultIfEmpty().Max() + 1, RoleName = body.RoleName.Trim(), AccountTypeId = body.AccountType.AccountTypeId });
            return true;
        }));
        app.MapGet("/api/Permission/GetPermissions", (Store s) => s.Read(() => s.Permissions.Select(p => Fill(s, p))));
        app.MapGet("/api/Permission/GetPermissionsByRoleId", (Store s, int roleId) => s.Read(() =>
            s.Permissions.Where(p => s.Roles.FirstOrDefault(r => r.RoleId == roleId)?.PermissionIds.Contains(p.PermissionId) == true).Select(p => Fill(s, p))));
        app.MapGet("/api/Permission/GetPermissionsByAccountTypeId", (Store s, int accountTypeId) => s.Read(() =>
            s.Permissions.Where(p => p.AccountType.AccountTypeId == accountTypeId).Select(p => Fill(s, p))));
        app.MapPost("/api/Permission/AddPermission", (Store s, Permission body) => s.Do(() =>
        {
            var type = s.AccountTypes.FirstOrDefault(t => t.AccountTypeId == body.AccountType?.AccountTypeId);
            if (type is null || string.IsNullOrWhiteSpace(body.PermissionName)) return false;
            s.Permissions.Add(new Permission
            {
                PermissionId = s.Permissions.Select(p => p.PermissionId).DefaultIfEmpty().Max() + 1,
                PermissionName = body.PermissionName, GrantedDescription = body.GrantedDescription ?? "", IsDeny = body.IsDeny, AccountType = Store.Clone(type)
            });
            return true;
        }));
        app.MapPut("/api/Permission/UpdatePermission", (Store s, Permission body) => s.Do(() =>
        {
            var p = s.Permissions.FirstOrDefault(x => x.PermissionId == body.PermissionId);
            var type = s.AccountTypes.FirstOrDefault(t => t.AccountTypeId == body.AccountType?.AccountTypeId);
            if (p is null || type is null || string.IsNullOrWhiteSpace(body.PermissionName)) return false;
            p.PermissionName = body.PermissionName;
            p.GrantedDescription = body.GrantedDescription ?? "";
            p.IsDeny = body.IsDeny;
            p.AccountType = Store.Clone(type);
            return true;
        }));

        // ---- teams ----
        app.MapGet("/api/Team/GetTeams", (Store s) => s.Read(() => s.Teams));
        app.MapGet("/api/Team/GetTeam", (Store s, Guid teamGuid) => s.One(() => s.Teams.FirstOrDefault(t => t.TeamGuid == teamGuid)));
        app.MapGet("/api/Team/GetMembersGuid", (Store s, Guid teamGuid) => s.Read(() =>
            s.Employees.Where(e => e.TeamGuidList.Contains(teamGuid))
                .Select(e => new TeamEmployee { EmployeeGuid = e.EmployeeGuid, Name = e.EmployeeName, IsEmployeeDisabled = e.IsDisabled })));
        app.MapPut("/api/Team/UpdateTeamName", (Store s, Guid teamGuid, Team body) => s.Do(() =>
        {
            var t = s.Teams.FirstOrDefault(x => x.TeamGuid == teamGuid);
            if (t is null || string.IsNullOrWhiteSpace(body.TeamName)) return false;
            t.TeamName = body.TeamName.Trim();
            return true;
        }));
        app.MapPost("/api/Team/AddTeam", (Store s, Team body) => s.Do(() =>
        {
            if (string.IsNullOrWhiteSpace(body.TeamName) || s.Teams.Any(t => t.TeamGuid == body.TeamGuid)) return false;
            s.Teams.Add(new Team { TeamGuid = body.TeamGuid == Guid.Empty ? Guid.NewGuid() : body.TeamGuid, TeamName = body.TeamName.Trim(), IsDisabled = body.IsDisabled });
            return true;
        }));
        app.MapDelete("/api/Team/DeleteTeam", (Store s, Guid teamGuid, string? teams) => s.Do(() =>
        {
            if (s.Teams.RemoveAll(t => t.TeamGuid == teamGuid) == 0) return false;
            foreach (var e in s.Employees) e.TeamGuidList.Remove(teamGuid);
            return true;
        }));
        app.MapPost("/api/Team/AddMembers", (Store s, Guid teamGuid, List<TeamEmployee> body) => s.Do(() =>
        {
            if (s.Teams.All(t => t.TeamGuid != teamGuid)) return false;
            foreach (var e in body.Select(m => s.Emp(m.EmployeeGuid)).OfType<Employee>())
                if (!e.TeamGuidList.Contains(teamGuid)) e.TeamGuidList.Add(teamGuid);
            return true;
        }));
        app.MapDelete("/api/Team/DeleteMembers", (Store s, Guid teamGuid, string? teams) => s.Do(() =>
        {
            if (s.Teams.All(t => t.TeamGuid != teamGuid)) return false;
            var members = string.IsNullOrWhiteSpace(teams) ? new() : JsonSerializer.Deserialize<List<TeamEmployee>>(teams, CaseInsensitive) ?? new();
            foreach (var e in members.Select(m => s.Emp(m.EmployeeGuid)).OfType<Employee>()) e.TeamGuidList.Remove(teamGuid);
            return true;
        }));

        // ---- features, feature groups, site projects ----
        app.MapGet("/api/FeatureGroup/GetFeatureGroups", (Store s) => s.Read(() => s.FeatureGroups));
        app.MapGet("/api/FeatureGroup/GetFeatureGroup", (Store s, int featureGroupId) => s.One(() => s.FeatureGroups.FirstOrDefault(g => g.FeatureGroupId == featureGroupId)));
        app.MapGet("/api/SiteProject/GetSiteProjects", (Store s) => s.Read(() => s.SiteProjects));
        app.MapGet("/api/SiteProject/GetSiteProject", (Store s, int siteProjectId) => s.One(() => s.SiteProjects.FirstOrDefault(p => p.SiteProjectId == siteProjectId)));
        app.MapGet("/api/Feature/GetFeatures", (Store s) => s.Read(() => s.Features.Select(f => Fill(s, f))));
        app.MapGet("/api/Feature/GetFeature", (Store s, int featureId) => s.One(() => s.Features.FirstOrDefault(f => f.FeatureId == featureId) is { } f ? Fill(s, f) : null));
        app.MapPut("/api/Feature/UpdateFeature", (Store s, int featureId, Feature body) => EditFeature(s, featureId, body, f =>
        {
            f.ImageUrl = body.ImageUrl ?? "";
            f.FeatureDescription = body.FeatureDescription ?? "";
            f.MenuText = body.MenuText ?? "";
            f.IsAvailableToWholesaler = body.IsAvailableToWholesaler;
            f.VisibleOnHomeScreen = body.VisibleOnHomeScreen;
            f.OffsiteFeatureUrl = body.OffsiteFeatureUrl ?? "";
            f.FeatureGroupId = body.FeatureGroupId;
            f.ControllerName = body.ControllerName ?? "";
            f.ActionName = body.ActionName ?? "";
        }));
        app.MapPost("/api/Feature/AddFeatureDetail", (Store s, Feature body) => s.Do(() =>
        {
            if (string.IsNullOrWhiteSpace(body.FeatureName)) return false;
            var f = Store.Clone(body);
            f.FeatureId = s.Features.Select(x => x.FeatureId).DefaultIfEmpty().Max() + 1;
            if (f.DateCreatedZoned == default) f.DateCreatedZoned = DateTimeOffset.Now;
            s.Features.Add(Fill(s, f));
            return true;
        }));
        app.MapPut("/api/Feature/UpdateFeatureLiveDate", (Store s, int featureId, Feature body) => EditFeature(s, featureId, body, f => f.FeatureLiveDateZoned = body.FeatureLiveDateZoned));
        app.MapPut("/api/Feature/UpdateFeatureSunsetDate", (Store s, int featureId, Feature body) => EditFeature(s, featureId, body, f => f.FeatureSunsetDateZoned = body.FeatureSunsetDateZoned));
        app.MapPut("/api/Feature/UpdateFeatureIsRetired", (Store s, int featureId, Feature body) => EditFeature(s, featureId, body, f => f.IsRetired = body.IsRetired));

        // ---- error logs ----
        app.MapGet("/api/Error/GetErrorLog", (Store s, string errorLogDate) =>
        {
            // A '+' that arrived unencoded reads as a space.
            if (!DateTimeOffset.TryParse(errorLogDate.Replace(' ', '+'), CultureInfo.InvariantCulture, DateTimeStyles.None, out var date))
                return Results.BadRequest();
            return Results.Ok(s.Read(() => s.ErrorLogs.Where(l => l.ErrorDate.UtcDateTime.Date == date.Date)
                .OrderByDescending(l => l.ErrorDate).Cast<ZenvotraApi.Shared.Logging.ErrorLog>().ToList()));
        });

        // ---- word puzzles ----
        app.MapGet("/api/WordPuzzle/GetWordPuzzle", (Store s) => s.Read(() => s.WordPuzzles));
        app.MapGet("/api/WordPuzzle/GetLatestWordPuzzle", (Store s) => s.One(() =>
            s.WordPuzzles.OrderByDescending(w => w.DateRan).ThenByDescending(w => w.WordPuzzleId).FirstOrDefault()));
        app.MapPut("/api/WordPuzzle/SavedWordPuzzle", (Store s, WordPuzzle body) => s.Do(() =>
        {
            if (string.IsNullOrWhiteSpace(body.Word) || string.IsNullOrWhiteSpace(body.WordNote)) return false;
            var w = Store.Clone(body);
            w.WordPuzzleId = s.WordPuzzles.Select(x => x.WordPuzzleId).DefaultIfEmpty().Max() + 1;
            if (w.DateRan == default) w.DateRan = Store.Today;
            s.WordPuzzles.Add(w);
            return true;
        }));
        app.MapPut("/api/WordPuzzle/UpdateWordPuzzle", (Store s, WordPuzzle body) => s.Do(() =>
        {
            var w = s.WordPuzzles.FirstOrDefault(x => x.WordPuzzleId == body.WordPuzzleId);
            if (w is null || string.IsNullOrWhiteSpace(body.Word) || string.IsNullOrWhiteSpace(body.WordNote)) return false;
            w.Word = body.Word;
            w.WordNote = body.WordNote;
            w.DateRan = body.DateRan;
            return true;
        }));

        // ---- release notes ----
        app.MapGet("/api/WorkItem/GetReleaseNotes", (Store s) => s.Read(() => new ZenvotraApi.Shared.Tfs.ReleaseNotes
        {
            SprintName = s.SprintName,
            CardsNotPostedToReleaseNotes = s.ReleaseCards.Where(c => !c.Sent).Cast<ZenvotraApi.Shared.Tfs.CardModel>().ToList()
        }));
        app.MapDelete("/api/WorkItem/DeleteWorkItem", (Store s, Guid id) => s.Do(() => s.ReleaseCards.RemoveAll(c => c.WorkItemGuid == id) > 0));
        app.MapPost("/api/WorkItem/SendReleaseNotes", (Store s, [FromBody] List<Guid> body) => s.Do(() =>
        {
            foreach (var c in s.ReleaseCards.Where(c => body.Contains(c.WorkItemGuid))) c.Sent = true;
            return true;
        }));

        // ---- push subscriptions ----
        app.MapPost("/api/AccountPushSubscription/Subscribe", (Store s, AccountPushSubscription body) => s.Read(() =>
        {
            s.Subscriptions.RemoveAll(x => x.AccountGuid == body.AccountGuid && x.Endpoint == body.Endpoint);
            s.Subscriptions.Add(body);
            return body;
        }));
    }

    private static ResultModel SetPassword(Store s, Guid accountGuid, string password, Action<AccountRec, string> set, string done) => s.Do(() =>
    {
        var a = s.Acct(accountGuid);
        if (a is null) return new ResultModel(false, "There's no Account found!");
        if (string.IsNullOrWhiteSpace(password)) return new ResultModel(false, "The password can't be blank.");
        set(a, password);
        return new ResultModel(true, done);
    });

    private static bool EditAccount(Store s, Guid accountGuid, Action<AccountRec> edit) => s.Do(() =>
    {
        if (s.Acct(accountGuid) is not { } a) return false;
        edit(a);
        return true;
    });

    private static Role ToRole(Store s, RoleRec r, bool isChecked) => new()
    {
        RoleId = r.RoleId,
        RoleName = r.RoleName,
        AccountType = s.AccountTypes.FirstOrDefault(t => t.AccountTypeId == r.AccountTypeId) ?? new AccountType { AccountTypeId = r.AccountTypeId },
        RolePermissions = s.Permissions.Where(p => r.PermissionIds.Contains(p.PermissionId)).Select(p => Fill(s, p)).ToList(),
        IsChecked = isChecked
    };

    private static Permission Fill(Store s, Permission p)
    {
        p.AccountType = s.AccountTypes.FirstOrDefault(t => t.AccountTypeId == p.AccountType?.AccountTypeId) ?? p.AccountType ?? new();
        return p;
    }

    private static Feature Fill(Store s, Feature f)
    {
        f.EmployeeName = s.EmpName(f.LastSavedByEmployeeGuid);
        f.FeatureGroup = s.FeatureGroups.FirstOrDefault(g => g.FeatureGroupId == f.FeatureGroupId)?.FeatureGroupName ?? "";
        return f;
    }

    private static bool EditFeature(Store s, int featureId, Feature body, Action<Feature> edit) => s.Do(() =>
    {
        var f = s.Features.FirstOrDefault(x => x.FeatureId == featureId);
        if (f is null) return false;
        edit(f);
        if (body.LastSavedByEmployeeGuid != Guid.Empty) f.LastSavedByEmployeeGuid = body.LastSavedByEmployeeGuid;
        Fill(s, f);
        return true;
    });
}
