/*
 * Loads one Pulse account by the CarrierSubmissionGuid parameter, wraps it in an EditContext with
 * a ValidationMessageStore, and copies the current user's permissions. Each action posts to a
 * Pulse API endpoint with the user's JWT, then updates the local Model in place and shows a toast
 * instead of reloading. SendEmail is the exception: it re-runs initialization afterwards. Files
 * picked for an email are held in EmailAttachments, read into memory, uploaded through DocManager,
 * and their stored paths are sent with the email. EditEmail and ShowEmail only forward to the
 * PendingEmailDetails and SingleEmailModal references, so those must be set before either method
 * runs.
 */
using BlazorStrap.V5;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.JSInterop;
using PolicyTrackerBlazor.Client.Shared;
using PolicyTrackerBlazor.Shared.Models;
using ZenvotraApi.Shared;
using ZenvotraApi.Shared.Policy;
using ZenvotraApi.Shared.Pulse;
using ZenvotraComponentLibraryEx.Services;
using ZenvotraTools.StringUtilities;

namespace PolicyTrackerBlazor.Client.Pages.Pulse;

public class DetailsBase : PolicyTrackerBlazorComponentBase
{
    [Inject]
    protected ToastService ToastService { get; set; }

    [Parameter]
    [SupplyParameterFromQuery]
    public int PageNumber { get; set; }

    [Parameter]
    [SupplyParameterFromQuery]
    public int RowNumber { get; set; }

    public  PulseMyAccount Model { get; set; } = new PulseMyAccount();
    public  PendingEmailModal PendingEmailDetails;

    public EditContext EditContext { get; set; }
    public ValidationMessageStore ValidationMessages { get; set; }

    public List<PermissionEnum> Permissions { get; set; } = new List<PermissionEnum>();

    [Parameter]
    public Guid CarrierSubmissionGuid { get; set; }

    public SingleEmailPartial SingleEmailModal { get; set; }

    public List<IBrowserFile> EmailAttachments { get; set; }

    /// <summary>
    /// This limit, in bytes, is used both to skip larger files at selection and as the
    /// OpenReadStream limit, so any file kept by LoadEmailAttachments can later be read without
    /// exceeding it.
    /// </summary>
    private long _maxFileSize = 5120000;
    /// <summary>
    /// Passed to GetMultipleFiles, which throws if more files than this are selected, for example
    /// six files against a limit of five.
    /// </summary>
    private int _maxFileCount = 5;

    protected string InputFieldId = Guid.NewGuid().ToString();

    [Inject] public ZenvotraComponentLibraryEx.Managers.DocManager DocManager { get; set; }

    protected override async Task OnInitializedAsync()
    {
        DataIsLoading = true;

        // Resetting the list here means the SendEmail path, which calls this method again, also
        // clears the files already sent.
        EmailAttachments = new List<IBrowserFile>();
        var details = await GetDetails(CarrierSubmissionGuid);

        // A null API result is replaced by an empty model because the EditContext constructor
        // throws on a null model.
        Model = details ?? new PulseMyAccount();
        EditContext = new EditContext(Model);
        await JSRuntime.InvokeVoidAsync("enableTooltips");

        // The store is created after the EditContext it attaches to, and is rebuilt on every
        // reload.
        ValidationMessages = new ValidationMessageStore(EditContext);

        await base.OnInitializedAsync();
        DataIsLoading = false;
    }

    private async Task<PulseMyAccount> GetDetails(Guid carrierSubmissionGuid)
    {

        var apiActionQB = new QueryStringBuilder("/Pulse/GetDetails")
            .Add(nameof(carrierSubmissionGuid), carrierSubmissionGuid);

        var details = await new PolicyTrackerBlazorApiBase(HttpClient).GetAsync<PulseMyAccount>(apiActionQB.ToString(), UserAuth?.CurrentUser?.JwtToken);
        // Permissions are replaced only when the user has at least one, so an empty or null list
        // leaves the previous value, initially empty.
        if (UserAuth?.CurrentUser?.Permissions?.Any() ?? false)
        {
            Permissions = UserAuth.CurrentUser.Permissions;
        }

        return details;
    }

    public async Task CompleteSubjectivity(CarrierSubmissionSubjectivity carrierSubmissionSubjectivity)
    {
        var apiActionQB = new QueryStringBuilder("/Pulse/CompleteSubjectivity")
            .Add(nameof(carrierSubmissionSubjectivity.CarrierSubmissionSubjectivityGuid), carrierSubmissionSubjectivity.CarrierSubmissionSubjectivityGuid);

        await new PolicyTrackerBlazorApiBase(HttpClient).PostAsync<PulseMyAccount, Guid>(apiActionQB.ToString(), carrierSubmissionSubjectivity.CarrierSubmissionSubjectivityGuid, UserAuth?.CurrentUser?.JwtToken);

        // After the post returns, the subjectivity is marked "Received" with SubjectivityStatusId
        // 1 locally, so the view updates without refetching.
        ToastService.ShowToast("Success", ZenvotraComponentLibraryEx.Services.ToastLevelEnum.Success);
        carrierSubmissionSubjectivity.Status = "Received";
        carrierSubmissionSubjectivity.SubjectivityStatusId = 1;

        StateHasChanged();
    }

    public async Task RemoveFromPulse()
    {
        var apiActionQB = new QueryStringBuilder("/Pulse/RemoveFromPulse");
        await new PolicyTrackerBlazorApiBase(HttpClient).PostAsync<PulseMyAccount, PulseMyAccount>(apiActionQB.ToString(), Model, UserAuth?.CurrentUser?.JwtToken);

        ToastService.ShowToast("Account successfully removed from pulse", ZenvotraComponentLibraryEx.Services.ToastLevelEnum.Success);
        StateHasChanged();
    }

    public async Task SendInitialEmailToAgent()
    {
        // The whole Model is added to the query string as well as posted as the body.
        var apiActionQB = new QueryStringBuilder("/Pulse/SendInitialEmail")
            .Add(nameof(Model), Model);
        await new PolicyTrackerBlazorApiBase(HttpClient).PostAsync<PulseMyAccount, PulseMyAccount>(apiActionQB.ToString(), Model, UserAuth?.CurrentUser?.JwtToken);

        ToastService.ShowToast("Success", ZenvotraComponentLibraryEx.Services.ToastLevelEnum.Success);
        // Only the local sub-status is set to 3 after the send; the model is not reloaded.
        Model.UnderwriterSubStatusId = 3;
        StateHasChanged();
    }

    public async Task EditEmail(PendingEmail email)
    {
        await PendingEmailDetails.ShowModal(email);
    }

    public async Task CompleteChange(PolicyProspectChangeRequest changeRequest)
    {
        // The completing user and the current time are stamped on the request before it is posted,
        // so the server receives them.
        changeRequest.CompletedByEmployeeGuid = UserAuth.CurrentUser.AccountGuid;
        changeRequest.ComplatedAtZoned = DateTimeOffset.Now;
        var apiActionQB = new QueryStringBuilder("/Pulse/CompleteChange");

        await new PolicyTrackerBlazorApiBase(HttpClient).PostAsync<PolicyProspectChangeRequest, PolicyProspectChangeRequest>(apiActionQB.ToString(), changeRequest, UserAuth?.CurrentUser?.JwtToken);

        // The request moves from the open list to the completed list; Remove finds it only if this
        // is the same object held in ChangesRequested.
        Model.ChangesRequested.Remove(changeRequest);
        Model.CompletedChangesRequested.Add(changeRequest);
        ToastService.ShowToast("Success", ZenvotraComponentLibraryEx.Services.ToastLevelEnum.Success);
        StateHasChanged();
    }

    public async Task ShowEmail(DirectSendLog email)
    {
        await SingleEmailModal.LoadModal(email);
    }

    public async Task SendEmail()
    {
        // The request is built from the current Model fields and the signed-in user, with an empty
        // path list that the attachment loop fills.
        var mail = new PulseEmailRequest()
        {
            PolicyProspectGuid = Model.PolicyProspectGuid,
            Subject = Model.Subject,
            Body = Model.Body,
            AgentEmail = Model.AgentEmail,
            UserGuid = UserAuth.CurrentUser.AccountGuid,
            EmployeeEmail = Model.EmployeeEmail,
            EmployeeName = Model.EmployeeName,
            EmailAttachmentPaths = new List<string>()
        };
        if (EmailAttachments.Any())
        {
            // Files are processed one at a time: each is read into memory, uploaded, and only its
            // returned DocPath is sent, so an exception in any upload stops the email.
            foreach (var file in EmailAttachments)
            {
                var doc = await ProcessUploadedFile(file);
                doc = await DocManager.UploadDoc(doc);
                mail.EmailAttachmentPaths.Add(doc.DocPath);
            }
        }

        var apiActionQB = new QueryStringBuilder("/Pulse/SendEmail")
            .Add("pulseEmailRequest", mail);
        var result = await new PolicyTrackerBlazorApiBase(HttpClient).PostAsync<DirectSendLog, PulseEmailRequest>(apiActionQB.ToString(), mail, UserAuth?.CurrentUser?.JwtToken);

        // A null response is the only case treated as a send failure.
        if (result is not null)
        {
            ToastService.ShowToast("Success", ZenvotraComponentLibraryEx.Services.ToastLevelEnum.Success);
        }
        else
        {
            ToastService.ShowToast("Error: failed to send email", ZenvotraComponentLibraryEx.Services.ToastLevelEnum.Error);
        }

        // Re-running initialization reloads the account and clears the attachment list.
        await OnInitializedAsync();
    }

    public async Task LoadEmailAttachments(InputFileChangeEventArgs args)
    {
        // An empty selection keeps the current attachments; otherwise the new selection replaces
        // them, and files over _maxFileSize are dropped without a message.
        if (args.FileCount > 0)
        {
            EmailAttachments = new List<IBrowserFile>();

            foreach (var file in args.GetMultipleFiles(_maxFileCount))
            {
                if (file is not null && file.Size <= _maxFileSize)
                {
                    EmailAttachments.Add(file);
                }
            }
        }
    }


    private async Task<DocModel> ProcessUploadedFile(IBrowserFile file)
    {
        // Uploaded email files are filed under the carrier submission's GUID as folder, with empty
        // document and employee GUIDs and DocTypeId 13.
        DocModel doc = new DocModel
        {
            DocGuid = Guid.Empty,
            FileName = file.Name,
            FolderGuid = CarrierSubmissionGuid,
            EmployeeGuid = Guid.Empty,
            DocTypeId = 13
        };

        using (var fileStream = file.OpenReadStream(_maxFileSize))
        {
            using (var stream = new MemoryStream())
            {
                // The copy runs until ReadAsync returns 0; a 10000-byte file reads 4096, 4096,
                // 1808 and then 0, and the final zero-length write changes nothing.
                var buffer = new Byte[4096];
                var count = 0;
                do
                {
                    count = await fileStream.ReadAsync(buffer, 0, buffer.Length);
                    await stream.WriteAsync(buffer, 0, count);
                }
                while (count > 0);

                doc.FileData = stream.ToArray();

            }
        }
        return doc;
    }
}
