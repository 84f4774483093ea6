// Stand-in for the maker's ZenvotraApi.Shared models (not served by any registry): the members this
// client and the stand-in API server use, as plain JSON-carried classes.
namespace ZenvotraApi.Shared
{
    public enum PermissionEnum
    {
        Employee = 1,
        PolicyTrackerAdmin = 2,
        PointPokerAdmin = 3,
        Programmer = 4,
        RemoveFromPulse = 5
    }

    public class AccountType
    {
        public int AccountTypeId { get; set; }
        public string AccountTypeName { get; set; } = "";
    }

    public class Account
    {
        public Guid AccountGuid { get; set; }
        public bool UseTwoFactorAuthentication { get; set; }
    }

    public class DcatGroup
    {
        public Guid DcatGroupGuid { get; set; }
        public int DcatReviewGroupId { get; set; }
        public string DcatReviewGroupName { get; set; } = "";
    }

    public class Employee
    {
        public Guid EmployeeGuid { get; set; }
        public string EmployeeName { get; set; } = "";
        public string FirstName { get; set; } = "";
        public string LastName { get; set; } = "";
        public string Login { get; set; }
        public string Phone { get; set; }
        public string WindowsAccount { get; set; }
        public string NewtonCode { get; set; }
        public string WebPhotoUrl { get; set; }
        public int? EmployeeRenewalHandlingId { get; set; }
        public int? EmployeePositionId { get; set; }
        public int? PreferredTimeZoneId { get; set; }
        public Guid? OfficeGuid { get; set; }
        public Guid? TrainingManagerGuid { get; set; }
        public int? DcatReviewGroupId { get; set; }
        public int? MaxSubmissionsAsApprentice { get; set; }
        public int? MaxRenewalsAsApprentice { get; set; }
        public int? MaxRenewalsAssigned { get; set; }
        public int? BirthMonthOfYear { get; set; }
        public int? BirthDayOfMonth { get; set; }
        public DateTimeOffset HireDateZoned { get; set; }
        public bool IsDisabled { get; set; }
        public bool LimitToAssigned { get; set; }
        public bool LimitToOffice { get; set; }
        public bool CanReceiveTasks { get; set; }
        public List<Guid> TeamGuidList { get; set; } = new();
    }

    public class EmployeeRenewalHandling
    {
        public int EmployeeRenewalHandlingId { get; set; }
        public string EmployeeRenewalHandlingName { get; set; } = "";
    }

    public class Feature
    {
        public int FeatureId { get; set; }
        public string FeatureName { get; set; } = "";
        public string FeatureGroup { get; set; } = "";
        public int FeatureGroupId { get; set; }
        public string FeatureDescription { get; set; } = "";
        public string EmployeeName { get; set; } = "";
        public string ImageUrl { get; set; } = "";
        public string MenuText { get; set; } = "";
        public string ControllerName { get; set; } = "";
        public string ActionName { get; set; } = "";
        public string OffsiteFeatureUrl { get; set; } = "";
        public DateTimeOffset DateCreatedZoned { get; set; }
        public DateTimeOffset FeatureLiveDateZoned { get; set; }
        public DateTimeOffset FeatureSunsetDateZoned { get; set; }
        public bool IsRetired { get; set; }
        public bool IsAvailableToWholesaler { get; set; }
        public bool VisibleOnHomeScreen { get; set; }
        public Guid LastSavedByEmployeeGuid { get; set; }
    }

    public class FeatureGroup
    {
        public int FeatureGroupId { get; set; }
        public string FeatureGroupName { get; set; } = "";
    }

    public class Office
    {
        public Guid OfficeGuid { get; set; }
        public string OfficeName { get; set; } = "";
    }

    public class Permission
    {
        public int PermissionId { get; set; }
        public string PermissionName { get; set; } = "";
        public string GrantedDescription { get; set; } = "";
        public bool IsDeny { get; set; }
        public AccountType AccountType { get; set; } = new();
        public bool IsSelected { get; set; }
    }

    public class Position
    {
        public int EmployeePositionId { get; set; }
        public string EmployeePositionName { get; set; } = "";
    }

    public class SiteProject
    {
        public int SiteProjectId { get; set; }
        public string SiteProjectName { get; set; } = "";
    }

    public class Team
    {
        public Guid TeamGuid { get; set; }
        public string TeamName { get; set; } = "";
        public bool IsDisabled { get; set; }
    }

    public class TeamEmployee
    {
        public Guid EmployeeGuid { get; set; }
        public string Name { get; set; } = "";
        public bool IsChecked { get; set; }
        public bool IsDisabled { get; set; }
        public bool IsEmployeeDisabled { get; set; }
    }

    public class Timezone
    {
        public int TimeZoneId { get; set; }
        public string TimeZoneName { get; set; } = "";
    }

    public class PulseDashboard
    {
        public Guid CarrierSubmissionGuid { get; set; }
        public string InsuredName { get; set; } = "";
        public string PrimaryRep { get; set; } = "";
        public string ProgramName { get; set; } = "";
        public string DateBandName { get; set; } = "";
        public string Status { get; set; } = "";
        public string SubStatus { get; set; } = "";
        public DateTime EffectiveDate { get; set; }
        public int UnderwriterSubStatusId { get; set; }
        public int PolicyStatusId { get; set; }
    }

    public class DirectSendLog
    {
        public string Subject { get; set; } = "";
        public string Body { get; set; } = "";
        public string To { get; set; } = "";
        public string From { get; set; } = "";
        public DateTimeOffset Date { get; set; }
    }

    public class DocModel
    {
        public Guid DocGuid { get; set; }
        public Guid FolderGuid { get; set; }
        public Guid EmployeeGuid { get; set; }
        public string FileName { get; set; } = "";
        public string DocPath { get; set; } = "";
        public string CloudUrl { get; set; } = "";
        public int DocTypeId { get; set; }
        public byte[] FileData { get; set; }

        // Sent in query strings as well as in the body; the name keeps the request line short.
        public override string ToString() => FileName;
    }

    public class Menu
    {
        public List<DocModel> Docs { get; set; } = new();
    }
}

namespace ZenvotraApi.Shared.ApiClientBase.Interfaces
{
    public interface IErrorComponent
    {
        void ShowError(string title, string message);
        void HideError();
    }
}

namespace ZenvotraApi.Shared.Auth
{
    public class ApplicationUser
    {
        public Guid AccountGuid { get; set; }
        public string JwtToken { get; set; }
        public DateTime JwtTokenExpiration { get; set; }
        public string Email { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public List<PermissionEnum> Permissions { get; set; } = new();
        public List<ApplicationClaim> Claims { get; set; } = new();
    }

    public class ApplicationClaim
    {
        public string Type { get; set; }
        public string Value { get; set; }

        public System.Security.Claims.Claim ToClaim() => new(Type, Value);
    }

    public class Role
    {
        public int RoleId { get; set; }
        public string RoleName { get; set; } = "";
        public AccountType AccountType { get; set; } = new();
        public List<Permission> RolePermissions { get; set; } = new();
        public bool IsChecked { get; set; }
    }

    public class RolePermissionUpdateModel
    {
        public int RoleId { get; set; }
        public List<int> PermissionIds { get; set; } = new();
    }
}

namespace ZenvotraApi.Shared.DropdownItem
{
    public class EmployeeDropdownItem
    {
        public Guid EmployeeGuid { get; set; }
        public string EmployeeName { get; set; } = "";
    }
}

namespace ZenvotraApi.Shared.Policy
{
    public class CarrierSubmissionSubjectivity
    {
        public Guid CarrierSubmissionSubjectivityGuid { get; set; }
        public string Status { get; set; } = "";
        public string SubjectivityTextOverride { get; set; } = "";
        public int SubjectivityStatusId { get; set; }
    }

    public class PolicyProspectChangeRequest
    {
        public Guid PolicyProspectChangeRequestGuid { get; set; }
        public Guid CompletedByEmployeeGuid { get; set; }
        public DateTimeOffset ComplatedAtZoned { get; set; }
        public DateTimeOffset RequestAtZoned { get; set; }
        public string Request { get; set; } = "";
    }
}

namespace ZenvotraApi.Shared.Pulse
{
    using ZenvotraApi.Shared.DropdownItem;
    using ZenvotraApi.Shared.Policy;

    public class PulseMyAccount
    {
        public Guid CarrierSubmissionGuid { get; set; }
        public Guid PolicyProspectGuid { get; set; }
        public Guid FlexResponseGuid { get; set; }
        public Guid AssignedEmployeeGuid { get; set; }
        public string InsuredName { get; set; } = "";
        public string AgentName { get; set; } = "";
        public string AddressSummary { get; set; } = "";
        public string AddressSummary2 { get; set; } = "";
        public string AgentEmail { get; set; } = "";
        public string EmployeeEmail { get; set; } = "";
        public string EmployeeName { get; set; } = "";
        public string Subject { get; set; } = "";
        public string Body { get; set; } = "";
        public bool IsQuoted { get; set; }
        public int UnderwriterSubStatusId { get; set; }
        public DateTimeOffset LastLogin { get; set; }
        public List<PendingEmail> PendingEmails { get; set; } = new();
        public List<PolicyProspectChangeRequest> ChangesRequested { get; set; } = new();
        public List<PolicyProspectChangeRequest> CompletedChangesRequested { get; set; } = new();
        public IEnumerable<CarrierSubmissionSubjectivity> SubjectivityList { get; set; } = new List<CarrierSubmissionSubjectivity>();
        public List<DirectSendLog> Logs { get; set; } = new();
        public List<EmployeeDropdownItem> EmployeeDropdownItems { get; set; } = new();
        public List<Note> Notes { get; set; } = new();
        public Menu Docs { get; set; } = new();

        // Sent in a query string as well as in the body; the name keeps the request line short.
        public override string ToString() => InsuredName;
    }

    public class PendingEmail
    {
        public Guid PendingEmailGuid { get; set; }
        public DateTime SendDate { get; set; }
        public string CustomizedSubject { get; set; } = "";
        public string CustomizedBody { get; set; } = "";
    }

    public class PulseEmailRequest
    {
        public Guid PolicyProspectGuid { get; set; }
        public Guid UserGuid { get; set; }
        public string Subject { get; set; } = "";
        public string Body { get; set; } = "";
        public string AgentEmail { get; set; } = "";
        public string EmployeeEmail { get; set; } = "";
        public string EmployeeName { get; set; } = "";
        public List<string> EmailAttachmentPaths { get; set; } = new();

        public override string ToString() => Subject;
    }

    public class Note
    {
        public Guid ActivityHistoryGuid { get; set; }
        public Guid ActionByGuid { get; set; }
        public Guid LinkingGuid { get; set; }
        public List<EmployeeDropdownItem> EnteredByList { get; set; } = new();
        public bool IsAutogenerated { get; set; }
        public DateTimeOffset StartTimeZoned { get; set; }
        public string Regarding { get; set; } = "";

        public override string ToString() => ActivityHistoryGuid.ToString();
    }

    public class DateBand
    {
        public DateBand(string bandName, DateTime start, DateTime end)
        {
            BandName = bandName;
            Start = start;
            End = end;
        }

        public string BandName { get; set; }
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
    }
}

namespace ZenvotraApi.Shared.Planning
{
    public class Backlog
    {
        public Guid BacklogGuid { get; set; }
        public Guid SprintGuid { get; set; }
        public bool IsArchived { get; set; }
        public bool Selected { get; set; }
        public string Title { get; set; } = "";
        public string Scenario { get; set; } = "";
        public string Goal { get; set; } = "";
        public string CardId { get; set; } = "";
        public decimal? AdjustedScore { get; set; }
        public List<string> Tasks { get; set; } = new();
        public List<BacklogCard> Cards { get; set; } = new();
        public List<BacklogEstimate> Estimates { get; set; } = new();
        public List<BacklogQuestion> Questions { get; set; } = new();
    }

    public class BacklogCard
    {
        public Guid CardGuid { get; set; }
        public string CardValue { get; set; } = "";
        public string CardColor { get; set; } = "";
    }

    public class BacklogEstimate
    {
        public Guid BacklogGuid { get; set; }
        public Guid EmployeeGuid { get; set; }
        public Guid CardGuid { get; set; }
        public string Comment { get; set; } = "";
        public string VoterName { get; set; } = "";
        public string CardValue { get; set; } = "";
    }

    public class BacklogQuestion
    {
        public Guid BacklogQuestionGuid { get; set; }
        public Guid BacklogGuid { get; set; }
        public Guid AskerEmployeeGuid { get; set; }
        public string QuestionText { get; set; } = "";
        public List<BacklogAnswer> Answers { get; set; } = new();
    }

    public class BacklogAnswer
    {
        public Guid BacklogAnswerGuid { get; set; }
        public Guid BacklogQuestionGuid { get; set; }
        public Guid AnswererEmployeeGuid { get; set; }
        public string AnswerText { get; set; } = "";
    }

    public class BacklogListModel
    {
        public List<Backlog> Backlogs { get; set; } = new();
    }
}

namespace ZenvotraApi.Shared.Task
{
    public class Queue
    {
        public Guid QueueGuid { get; set; }
        public string QueueName { get; set; } = "";
        public bool isChecked { get; set; }
    }
}

namespace ZenvotraApi.Shared.Reports
{
    public class PowerReport
    {
        public Guid PowerReportGuid { get; set; }
        public string PowerReportName { get; set; } = "";
        public bool IsChecked { get; set; }
    }
}

namespace ZenvotraApi.Shared.Logging
{
    public class ErrorLog
    {
        public int ErrorLogId { get; set; }
        public DateTimeOffset ErrorDate { get; set; }
        public string ErrorSource { get; set; } = "";
        public string TriggeredByUser { get; set; } = "";
        public string UrlOrFormName { get; set; } = "";
    }
}

namespace ZenvotraApi.Shared.Lookups
{
    public class WordPuzzle
    {
        public int WordPuzzleId { get; set; }
        public string Word { get; set; } = "";
        public string WordNote { get; set; } = "";
        public DateTime DateRan { get; set; }
        public bool isPresent { get; set; }
    }
}

namespace ZenvotraApi.Shared.Tfs
{
    public class CardModel
    {
        public Guid WorkItemGuid { get; set; }
        public string ParentProject { get; set; } = "";
        public string TeamProject { get; set; } = "";
        public string CardTitle { get; set; } = "";
        public string Programmer { get; set; } = "";
        public bool IsSelected { get; set; }
        public DateTimeOffset WorkFinishedDate { get; set; }
        public int DevOpsCardNumber { get; set; }
    }

    public class ReleaseNotes
    {
        public string SprintName { get; set; } = "";
        public List<CardModel> CardsNotPostedToReleaseNotes { get; set; } = new();
    }
}

namespace ZenvotraApi.Shared.Security
{
    public class EmployeePasswordUpdate
    {
        public Guid AccountGuid { get; set; }
        public string NewPassword { get; set; }
    }

    public class AdminPasswordUpdate
    {
        public Guid AccountGuid { get; set; }
        public string NewPassword { get; set; }
    }
}

namespace ZenvotraApi.Shared.Shared
{
    using System.ComponentModel.DataAnnotations;

    public class AccountPushSubscription
    {
        public Guid AccountGuid { get; set; }
        [Required]
        public string Endpoint { get; set; }
        [Required]
        public string P256dh { get; set; }
        [Required]
        public string Auth { get; set; }
    }
}
