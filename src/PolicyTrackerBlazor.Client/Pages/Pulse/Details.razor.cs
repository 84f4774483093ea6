/*
 * Renders the employee-only Pulse details page for one carrier submission, building the Blazor
 * render tree by hand from the Model, DataIsLoading, Permissions, EditContext, PageNumber,
 * RowNumber and InputFieldId members inherited from DetailsBase. Once data is loaded it lays out
 * three columns: the left shows agent and insured details, upcoming emails, completed changes,
 * notes and documents; the middle shows either requested changes and the application or the
 * subjectivities, depending on Model.IsQuoted; the right holds a message form and prior messages.
 * Links and buttons call handlers inherited from the base class, such as EditEmail,
 * CompleteChange, SendEmail and ShowEmail. On every render the two modal components are added
 * after the page content, and references to them are captured so those handlers can open them.
 */
using BlazorStrap;
using Blazored.Modal;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.WebUtilities;
using PolicyTrackerBlazor.Client.Shared;
using PolicyTrackerBlazor.Shared;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using ZenvotraApi.Shared;
using ZenvotraApi.Shared.Pulse;
using ZenvotraComponentLibraryEx.Components;

namespace PolicyTrackerBlazor.Client.Pages.Pulse;

/// <summary>
/// Only users in the Employee role can open the page. The :guid constraint means the route matches
/// only when the last segment parses as a Guid, and the value binds to a CarrierSubmissionGuid
/// parameter.
/// </summary>
[Authorize(Roles = "Employee")]
[Route("/Pulse/Details/{CarrierSubmissionGuid:guid}")]
public class Details : DetailsBase
{
    /// <summary>
    /// Each OpenElement or OpenComponent must be paired with a CloseElement or CloseComponent in
    /// the same branch, or the builder throws. The sequence numbers are fixed per source position
    /// so Blazor's diff can match frames between renders, and a loop body may reuse its numbers for
    /// every item. When adding markup, give each new call its own increasing literal rather than
    /// computing one.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Until loading has finished and Model is set, only the Loading placeholder is shown,
        // though the modals below are still rendered.
        if (!DataIsLoading && Model != null)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "col");
            builder.AddMarkupContent(4, "<a class=\"btn btn-secondary\" href=\"/pulse\">Back</a>");
            // The Remove from Pulse button is omitted entirely for users whose Permissions lack
            // RemoveFromPulse, so the handler cannot be reached from this page without that
            // permission.
            if (Permissions.Contains(PermissionEnum.RemoveFromPulse))
            {
                builder.OpenElement(5, "a");
                builder.AddAttribute(6, "class", "btn btn-danger");
                // Creating the callback with this as the receiver makes Blazor re-render this
                // component after RemoveFromPulse completes.
                builder.AddAttribute(7, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RemoveFromPulse()));
                builder.AddContent(8, "Remove from Pulse");
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(9, "h3");
            builder.AddAttribute(10, "class", "text-center");
            builder.AddContent(11, Model.InsuredName);
            builder.CloseElement();

            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "row");

            // Left column: details, upcoming emails, completed changes, notes and documents
            builder.OpenElement(14, "div");
            // From the md breakpoint up, this column comes first. Below md, order-1 places it
            // after the middle column, which is order-0, so narrow screens show middle, left and
            // then right.
            builder.AddAttribute(15, "class", "col-md-3 order-md-0 order-1");

            builder.OpenElement(16, "div");
            builder.AddAttribute(17, "class", "card shadow mt-3");
            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "class", "card-body");
            builder.AddMarkupContent(20, "<h5 class=\"card-title text-start\">Agent/Insured Details</h5>");
            builder.OpenElement(21, "div");
            builder.AddAttribute(22, "class", "row");
            // The label column relies on line breaks to line up with the value column. Agent Name
            // sits beside AgentName, and Insured Address spans AddressSummary and AddressSummary2
            // on two lines, so adding a value means adding a matching label line.
            builder.AddMarkupContent(23, "<div class=\"col-5\"><strong>Agent Name:</strong><br>\r\n<strong>Insured Address:</strong></div>");
            builder.OpenElement(24, "div");
            builder.AddAttribute(25, "class", "col-7");
            builder.AddContent(26, Model.AgentName);
            builder.AddMarkupContent(27, " <br>\r\n");
            builder.AddContent(28, Model.AddressSummary);
            builder.AddMarkupContent(29, " <br>\r\n");
            builder.AddContent(30, Model.AddressSummary2);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(31, "div");
            builder.AddAttribute(32, "class", "card shadow mt-3");
            builder.OpenElement(33, "div");
            builder.AddAttribute(34, "class", "card-body");
            builder.AddMarkupContent(35, "<h5 class=\"card-title text-start\">Upcoming Emails</h5>");
            // PendingEmails is enumerated twice, once by Any and once by OrderBy, and is not
            // null-checked. When it is empty, a placeholder sentence replaces the table.
            if (Model.PendingEmails.Any())
            {
                builder.AddMarkupContent(36, "<p>\r\nA final status check will be made before an email is sent.\r\n</p>");
                builder.OpenElement(37, "table");
                builder.AddAttribute(38, "class", "table table-sm table-striped table-bordered");
                builder.AddMarkupContent(39, "<thead class=\"table-secondary\"><tr><th>Date</th><th>Subject</th><th>Action</th></tr></thead>");
                builder.OpenElement(40, "tbody");
                // Rows are sorted by SendDate ascending, so the next email to go out is on top.
                // Only the date part is shown, in the current culture's short format.
                foreach (var email in Model.PendingEmails.OrderBy(d => d.SendDate))
                {
                    builder.OpenElement(41, "tr");
                    builder.OpenElement(42, "td");
                    builder.AddContent(43, email.SendDate.Date.ToShortDateString());
                    builder.CloseElement();
                    builder.OpenElement(44, "td");
                    builder.AddContent(45, email.CustomizedSubject);
                    builder.CloseElement();
                    builder.OpenElement(46, "td");
                    builder.OpenElement(47, "a");
                    // The lambda captures the foreach variable, which C# scopes per iteration, so
                    // each Edit link passes its own row's email to EditEmail.
                    builder.AddAttribute(48, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => EditEmail(email)));
                    builder.AddAttribute(49, "class", "link");
                    builder.AddContent(50, "Edit");
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();
                }
                builder.CloseElement();
                builder.CloseElement();
            }
            else
            {
                builder.AddMarkupContent(51, "<p class=\"card-text\">No upcoming emails</p>");
            }
            builder.CloseElement();
            builder.CloseElement();

            // Unlike Upcoming Emails, this card is left out completely when there are no completed
            // changes.
            if (Model.CompletedChangesRequested.Any())
            {
                builder.OpenElement(52, "div");
                builder.AddAttribute(53, "class", "card shadow mt-3");
                builder.OpenElement(54, "div");
                builder.AddAttribute(55, "class", "card-body");
                builder.AddMarkupContent(56, "<h5 class=\"card-title text-start\">Completed Changes</h5>");
                builder.OpenElement(57, "table");
                builder.AddAttribute(58, "class", "table table-sm table-striped table-bordered");
                builder.AddMarkupContent(59, "<thead class=\"table-secondary\"><tr><th>Requested</th><th>Change</th><th>Complete</th></tr></thead>");
                builder.OpenElement(60, "tbody");
                foreach (var change in Model.CompletedChangesRequested)
                {
                    builder.OpenElement(61, "tr");
                    builder.OpenElement(62, "td");
                    // Both the request date and the completion date in this row are reduced to
                    // dates without times.
                    builder.AddContent(63, change.RequestAtZoned.Date.ToShortDateString());
                    builder.CloseElement();
                    builder.OpenElement(64, "td");
                    builder.AddContent(65, change.Request);
                    builder.CloseElement();
                    builder.OpenElement(66, "td");
                    builder.AddContent(67, change.ComplatedAtZoned.Date.ToShortDateString());
                    builder.CloseElement();
                    builder.CloseElement();
                }
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }

            builder.OpenElement(68, "div");
            builder.AddAttribute(69, "class", "card shadow mt-3");
            builder.OpenElement(70, "div");
            builder.AddAttribute(71, "class", "card-body");
            // Notes are linked by PolicyProspectGuid, not by the CarrierSubmissionGuid from the
            // route, and LocalNotes also receives the employee list for its dropdown.
            builder.OpenComponent<LocalNotes>(72);
            builder.AddAttribute(73, "EmployeeDropdownItems", Model.EmployeeDropdownItems);
            builder.AddAttribute(74, "Notes", Model.Notes);
            builder.AddAttribute(75, "LinkingGuid", Model.PolicyProspectGuid);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(76, "div");
            builder.AddAttribute(77, "class", "card shadow mt-3");
            builder.OpenElement(78, "div");
            builder.AddAttribute(79, "class", "card-body");
            builder.OpenComponent<LocalDocs>(80);
            // LocalDocs receives only the Docs collection from the model.
            builder.AddAttribute(81, "Model", Model.Docs);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();

            // Middle column: open changes and application, or subjectivities
            builder.OpenElement(82, "div");
            // With order-0 below md, this column is shown first on narrow screens. From md up,
            // order-md-1 places it between the left and right columns.
            builder.AddAttribute(83, "class", "col-md-5 order-md-1 order-0");
            // IsQuoted chooses between two layouts: when true, it shows requested changes, the
            // application and possibly Send to Agent; when false, it shows the subjectivities
            // table instead.
            if (Model.IsQuoted)
            {
                // The Changes Requested card only appears when there is at least one open change.
                if (Model.ChangesRequested.Any())
                {
                    builder.OpenElement(84, "div");
                    builder.AddAttribute(85, "class", "card shadow my-3");
                    builder.OpenElement(86, "div");
                    builder.AddAttribute(87, "class", "card-body");
                    builder.AddMarkupContent(88, "<h5 class=\"card-title text-start\">Changes Requested</h5>");
                    builder.OpenElement(89, "table");
                    builder.AddAttribute(90, "class", "table table-sm table-striped table-bordered");
                    builder.AddMarkupContent(91, "<thead class=\"table-secondary\"><tr><th>Date</th><th>Change</th><th>Action</th></tr></thead>");
                    builder.OpenElement(92, "tbody");
                    foreach (var change in Model.ChangesRequested)
                    {
                        builder.OpenElement(93, "tr");
                        builder.OpenElement(94, "td");
                        builder.AddContent(95, change.RequestAtZoned.Date.ToShortDateString());
                        builder.CloseElement();
                        builder.OpenElement(96, "td");
                        builder.AddContent(97, change.Request);
                        builder.CloseElement();
                        builder.OpenElement(98, "td");
                        builder.OpenElement(99, "a");
                        // Each Complete link passes its own change to CompleteChange, because the
                        // captured foreach variable is a fresh one for every row.
                        builder.AddAttribute(100, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => CompleteChange(change)));
                        builder.AddAttribute(101, "class", "link");
                        builder.AddContent(102, "Complete");
                        builder.CloseElement();
                        builder.CloseElement();
                        builder.CloseElement();
                    }
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();
                }

                builder.OpenElement(103, "div");
                builder.AddAttribute(104, "class", "card shadow my-3");
                builder.OpenElement(105, "div");
                builder.AddAttribute(106, "class", "card-body");
                builder.AddMarkupContent(107, "<h5 class=\"card-title text-start\">Application</h5>");
                // The Send to Agent button is rendered only when UnderwriterSubStatusId is exactly
                // 6. For every other value the application form is still shown, but without the
                // button.
                if (Model.UnderwriterSubStatusId == 6)
                {
                    builder.OpenElement(108, "button");
                    builder.AddAttribute(109, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SendInitialEmailToAgent()));
                    builder.AddAttribute(110, "class", "btn btn-primary");
                    builder.AddContent(111, "Send to Agent");
                    builder.CloseElement();
                }
                // FlexComponent is driven by the page and row numbers held in the base class plus
                // the model's FlexResponseGuid, so changing PageNumber or RowNumber there moves
                // the form on the next render.
                builder.OpenComponent<FlexComponent>(112);
                builder.AddAttribute(113, "ActivePageNumber", PageNumber);
                builder.AddAttribute(114, "ActiveRowNumber", RowNumber);
                builder.AddAttribute(115, "Flags", "");
                builder.AddAttribute(116, "FlexResponseGuid", Model.FlexResponseGuid);
                builder.CloseComponent();
                builder.CloseElement();
                builder.CloseElement();
            }
            else
            {
                builder.OpenElement(117, "div");
                builder.AddAttribute(118, "class", "card shadow mt-3");
                builder.OpenElement(119, "div");
                builder.AddAttribute(120, "class", "card-body");
                builder.AddMarkupContent(121, "<h5 class=\"card-title text-start\">Subjectivities</h5>");
                builder.OpenElement(122, "table");
                builder.AddAttribute(123, "class", "table table-sm table-striped table-bordered");
                builder.AddMarkupContent(124, "<thead class=\"table-secondary\"><tr><th>Subjectivity</th><th>Status</th><th>Action</th></tr></thead>");
                builder.OpenElement(125, "tbody");
                // SubjectivityList is enumerated without a null or empty check. An empty list
                // renders the table with only its header.
                foreach (var subjectivity in Model.SubjectivityList)
                {
                    builder.OpenElement(126, "tr");
                    builder.OpenElement(127, "td");
                    builder.AddContent(128, subjectivity.SubjectivityTextOverride);
                    builder.CloseElement();
                    builder.OpenElement(129, "td");
                    builder.AddContent(130, subjectivity.Status);
                    builder.CloseElement();
                    // Only subjectivities with status id 0 get a Complete link. Every other status
                    // shows N/A, and both branches emit exactly one cell so each row keeps three
                    // columns.
                    if (subjectivity.SubjectivityStatusId == 0)
                    {
                        builder.OpenElement(131, "td");
                        builder.OpenElement(132, "a");
                        builder.AddAttribute(133, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => CompleteSubjectivity(subjectivity)));
                        builder.AddContent(134, "Complete ");
                        builder.CloseElement();
                        builder.CloseElement();
                    }
                    else
                    {
                        builder.AddMarkupContent(135, "<td>N/A</td>");
                    }
                    builder.CloseElement();
                }
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();

            // Right column: new message and prior messages
            builder.OpenElement(136, "div");
            // order-2 applies at every width, so the messaging column always comes last.
            builder.AddAttribute(137, "class", "col-md-4 order-2");

            builder.OpenElement(138, "div");
            builder.AddAttribute(139, "class", "card shadow mt-3");
            builder.OpenElement(140, "div");
            builder.AddAttribute(141, "class", "card-body");
            builder.AddMarkupContent(142, "<div class=\"card-title\"><h5 class=\"text-start\">Send a message</h5></div>");
            builder.OpenComponent<EditForm>(143);
            // The form is given the inherited EditContext instead of a Model, since EditForm
            // accepts exactly one of the two. Validation and field tracking therefore go through
            // that context.
            builder.AddAttribute(144, "EditContext", EditContext);
            // ChildContent is a RenderFragment taking an EditContext, but the context argument is
            // unused and fields bind straight to Model. The inner form builder continues the
            // sequence numbering from 146.
            builder.AddAttribute(145, "ChildContent", (RenderFragment<EditContext>)(context => form =>
            {
                form.OpenComponent<DataAnnotationsValidator>(146);
                form.CloseComponent();
                form.OpenComponent<ValidationSummary>(147);
                form.CloseComponent();

                form.OpenElement(148, "div");
                form.AddAttribute(149, "class", "mb-3");
                form.AddMarkupContent(150, "<label class=\"form-label\">Subject</label>");
                form.OpenComponent<InputText>(151);
                form.AddAttribute(152, "class", "form-control");
                form.AddAttribute(153, "Value", Model.Subject);
                // Value, ValueChanged and ValueExpression are the three parameters that
                // @bind-Value expands to. ValueExpression tells the input which field it edits for
                // validation, and InputText throws without it. ValueChanged writes typed text
                // straight back into Model.Subject.
                form.AddAttribute(154, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Model.Subject = value));
                form.AddAttribute(155, "ValueExpression", (Expression<Func<string>>)(() => Model.Subject));
                form.CloseComponent();
                form.CloseElement();

                form.OpenElement(156, "div");
                form.AddAttribute(157, "class", "mb-3");
                form.AddMarkupContent(158, "<label class=\"form-label\">Body</label>");
                form.OpenComponent<InputTextArea>(159);
                form.AddAttribute(160, "class", "form-control");
                form.AddAttribute(161, "rows", "5");
                form.AddAttribute(162, "Value", Model.Body);
                form.AddAttribute(163, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Model.Body = value));
                // As with Subject, this expression identifies Model.Body as the field for
                // validation messages from DataAnnotationsValidator.
                form.AddAttribute(164, "ValueExpression", (Expression<Func<string>>)(() => Model.Body));
                form.CloseComponent();
                form.CloseElement();

                form.OpenElement(165, "div");
                form.AddAttribute(166, "class", "row align-items-end");
                form.OpenElement(167, "div");
                form.AddAttribute(168, "class", "col");
                form.AddMarkupContent(169, "<div class=\"form-text\">Attachments</div>");
                form.OpenComponent<InputFile>(170);
                form.AddAttribute(171, "class", "form-control form-control-sm");
                // The multiple attribute lets several files be chosen at once. Each selection
                // raises a change event that calls LoadEmailAttachments with the selected files.
                form.AddAttribute(172, "OnChange", EventCallback.Factory.Create<InputFileChangeEventArgs>(this, LoadEmailAttachments));
                form.AddAttribute(173, "multiple", true);
                // The key ties the file input's identity to InputFieldId. When that value changes,
                // Blazor discards the old input and creates a new one, which clears the browser's
                // file selection. While the value stays the same, the chosen files remain in place
                // across re-renders.
                form.SetKey(InputFieldId);
                form.CloseComponent();
                form.CloseElement();
                form.OpenElement(174, "div");
                form.AddAttribute(175, "class", "col-auto");
                form.OpenElement(176, "button");
                // As a submit button, it triggers the EditForm's submit handling, and its onclick
                // separately calls SendEmail on every click.
                form.AddAttribute(177, "type", "submit");
                form.AddAttribute(178, "class", "btn btn-primary btn-sm");
                form.AddAttribute(179, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SendEmail()));
                form.AddContent(180, "Send");
                form.CloseElement();
                form.CloseElement();
                form.CloseElement();
            }));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(181, "div");
            builder.AddAttribute(182, "class", "card shadow mt-3");
            builder.OpenElement(183, "div");
            builder.AddAttribute(184, "class", "card-body");
            builder.AddMarkupContent(185, "<div class=\"card-title text-left\"><h5 class=\"text-start\">Prior Messages</h5></div>");
            // Logs is the only list here that is null-checked. When it is null or empty, the card
            // shows just its heading with no placeholder text.
            if (Model.Logs != null && Model.Logs.Any())
            {
                builder.OpenElement(186, "table");
                builder.AddAttribute(187, "class", "table table-sm table-striped table-bordered");
                builder.AddAttribute(188, "id", "docTable");
                builder.AddMarkupContent(189, "<thead class=\"table-secondary\"><tr><th>Date</th><th>To</th><th>From</th><th>Subject</th></tr></thead>");
                builder.OpenElement(190, "tbody");
                // Messages are listed newest first, the reverse of the upcoming emails order.
                foreach (var log in Model.Logs.OrderByDescending(d => d.Date))
                {
                    // A message is flagged as new only when its date is strictly after LastLogin.
                    // For example, with a last login at 09:00, a message at 10:00 gets the badge,
                    // while one at exactly 09:00 does not.
                    bool isNew = log.Date > Model.LastLogin;
                    builder.OpenElement(191, "tr");
                    builder.OpenElement(192, "td");
                    if (isNew)
                    {
                        builder.AddMarkupContent(193, "<span class=\"badge bg-success\">New </span>");
                    }
                    builder.AddContent(194, log.Date.DateTime.ToShortDateString());
                    builder.CloseElement();
                    builder.OpenElement(195, "td");
                    // Only the part before the first @ is shown, so name@domain appears as name,
                    // and a value with no @ is shown whole. The From column below does the same.
                    builder.AddContent(196, log.To.Split('@')[0]);
                    builder.CloseElement();
                    builder.OpenElement(197, "td");
                    builder.AddContent(198, log.From.Split('@')[0]);
                    builder.CloseElement();
                    builder.OpenElement(199, "td");
                    builder.OpenElement(200, "a");
                    // Clicking the subject passes this row's log to ShowEmail, which has the
                    // captured SingleEmailModal available to display it.
                    builder.AddAttribute(201, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ShowEmail(log)));
                    builder.AddContent(202, log.Subject);
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();
                }
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
        }
        else
        {
            // This placeholder is shown while DataIsLoading is true or while Model is still null.
            builder.AddMarkupContent(203, "<div>Loading...</div>");
        }

        // Both modals sit outside the loading check, so they exist on every render. The reference
        // captures assign PendingEmailDetails and SingleEmailModal after each render, which lets
        // event handlers use them once the page is interactive.
        builder.OpenComponent<PendingEmailModal>(204);
        builder.AddComponentReferenceCapture(205, component => PendingEmailDetails = (PendingEmailModal)component);
        builder.CloseComponent();
        builder.OpenComponent<SingleEmailPartial>(206);
        builder.AddComponentReferenceCapture(207, component => SingleEmailModal = (SingleEmailPartial)component);
        builder.CloseComponent();
    }
}
