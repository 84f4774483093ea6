/*
 * Renders an employee edit form by building the render tree by hand instead of through Razor
 * markup, with fields read from and written back to employeeDetails and the choice lists all held
 * by EmployeeOptionsBase. BuildRenderTree draws a loading message until IsLoading clears, then a
 * two-column table whose rows come from AddRow, filled by AddInput, AddSelect, AddOptions and
 * AddCheckbox. Each helper opens its own region, so its sequence numbers stay local and can
 * restart at 0. Save and Cancel buttons call the base class's UpdateEmployeeDetails and Cancel. A
 * modal, shown or hidden by modalIsVisible, closes through modalClose.
 */
using BlazorStrap.V5;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http.Json;
using ZenvotraApi.Shared;

namespace PolicyTrackerBlazor.Client.Pages
{
    /// <summary>
    /// Only users in the Employee role reach this page, and the route only matches when the final
    /// segment parses as a Guid.
    /// </summary>
    [Authorize(Roles = "Employee")]
    [Route("/EmployeeOptions/{employeeGuid:guid}")]
    public class EmployeeOptions : EmployeeOptionsBase
    {
        /// <summary>
        /// Value and Text are object so one option type serves int, Guid and other ID types.
        /// Selected is only set for the birthday lists, and the other selects rely on the select's
        /// value attribute.
        /// </summary>
        private readonly record struct SelectOption(object Value, object Text, bool Selected = false);

        /// <summary>
        /// Sequence numbers must be fixed per call site, not computed at run time, because the diff
        /// pairs old and new frames by them.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (IsLoading)
            {
                // Returning here renders nothing else, so the form and modal only appear once
                // loading is done.
                builder.AddMarkupContent(0, "<div>Loading...</div>");
                return;
            }

            builder.AddMarkupContent(1, "<div class=\"d-flex justify-content-center m-4\"><span class=\"h4\">Employee Details</span></div>");
            // Opened here and closed only after the checkbox rows further down, so every AddRow
            // call lands inside this table's tbody.
            builder.OpenElement(2, "table");
            builder.AddAttribute(3, "class", "table table-borderless");
            builder.AddAttribute(4, "id", "employeesTable");
            builder.AddMarkupContent(5, "<thead></thead>");
            builder.OpenElement(6, "tbody");

            AddRow(builder, 7, "First Name", b => AddInput(b, 0, "text", employeeDetails.FirstName, value => employeeDetails.FirstName = value));
            AddRow(builder, 8, "Last Name", b => AddInput(b, 0, "text", employeeDetails.LastName, value => employeeDetails.LastName = value));
            AddRow(builder, 9, "Login/Email", b => AddInput(b, 0, "text", employeeDetails.Login, value => employeeDetails.Login = value));
            AddRow(builder, 10, "Phone", b => AddInput(b, 0, "text", employeeDetails.Phone, value => employeeDetails.Phone = value));
            AddRow(builder, 11, "Windows Account", b => AddInput(b, 0, "text", employeeDetails.WindowsAccount, value => employeeDetails.WindowsAccount = value));
            // maxLength "3" stops the browser accepting more than three characters. Every other
            // AddInput call leaves it null, and a null string attribute is not written.
            AddRow(builder, 12, "Newton Code", b => AddInput(b, 0, "text", employeeDetails.NewtonCode, value => employeeDetails.NewtonCode = value, maxLength: "3"));
            AddRow(builder, 13, "Image URL", b => AddInput(b, 0, "url", employeeDetails.WebPhotoUrl, value => employeeDetails.WebPhotoUrl = value));

            // The row lambdas run during this render, so each reads the current employeeDetails
            // values and list contents every time the page re-renders.
            AddRow(builder, 14, "Renewal Handling", b => AddSelect(b, 0, employeeDetails.EmployeeRenewalHandlingId,
                value => employeeDetails.EmployeeRenewalHandlingId = value, true,
                employeeRenewalHandlings.Select(h => new SelectOption(h?.EmployeeRenewalHandlingId, h?.EmployeeRenewalHandlingName))));
            AddRow(builder, 15, "Position", b => AddSelect(b, 0, employeeDetails.EmployeePositionId,
                value => employeeDetails.EmployeePositionId = value, true,
                positions.Select(p => new SelectOption(p?.EmployeePositionId, p?.EmployeePositionName))));
            // This is the only select without a placeholder, so the first time zone is shown even
            // when PreferredTimeZoneId matches no option.
            AddRow(builder, 16, "Pref. Time Zone", b => AddSelect(b, 0, employeeDetails.PreferredTimeZoneId,
                value => employeeDetails.PreferredTimeZoneId = value, false,
                timezones.Select(t => new SelectOption(t?.TimeZoneId, t?.TimeZoneName))));
            AddRow(builder, 17, "Office", b => AddSelect(b, 0, employeeDetails.OfficeGuid,
                value => employeeDetails.OfficeGuid = value, true,
                offices.Select(o => new SelectOption(o?.OfficeGuid, o?.OfficeName))));
            AddRow(builder, 18, "Manager", b => AddSelect(b, 0, employeeDetails.TrainingManagerGuid,
                value => employeeDetails.TrainingManagerGuid = value, true,
                employees.Select(e => new SelectOption(e?.EmployeeGuid, e?.EmployeeName))));

            // Bound as AddSelect binds, so the current group is shown and the choice is written
            // back to employeeDetails.
            AddRow(builder, 19, "DCAT Review Group", b =>
            {
                b.OpenElement(0, "div");
                b.AddAttribute(1, "class", "input-group");
                b.OpenElement(2, "select");
                b.AddAttribute(3, "class", "form-select");
                b.AddAttribute(4, "id", "employeeDcatGroup");
                // A null CultureInfo makes the formatter and binder use the current culture.
                b.AddAttribute(5, "value", BindConverter.FormatValue(employeeDetails.DcatReviewGroupId, (CultureInfo)null));
                b.AddAttribute(6, "onchange", EventCallback.Factory.CreateBinder(this, value => employeeDetails.DcatReviewGroupId = value, employeeDetails.DcatReviewGroupId, (CultureInfo)null));
                // Marks value as the attribute onchange updates, so the renderer knows the browser
                // already holds the chosen value.
                b.SetUpdatesAttributeName("value");
                // Sequence 7 follows 0–6 in this fragment, and AddOptions opens a region, so its
                // own numbers do not clash with these.
                AddOptions(b, 7, true, dcatGroups.Select(g => new SelectOption(g?.DcatReviewGroupId, g?.DcatReviewGroupName)));
                b.CloseElement();
                b.CloseElement();
            });

            // The nested table puts three limits into one cell as a 2×2 grid. The fourth cell is
            // an empty td that keeps the rows even.
            AddRow(builder, 20, "Maximums", b =>
            {
                b.OpenElement(0, "table");
                b.AddAttribute(1, "class", "table table-borderless");
                b.OpenElement(2, "tr");
                b.OpenElement(3, "td");
                b.AddMarkupContent(4, "<span>Max Apprentice</span>");
                // Invariant culture makes the number parse and format with a dot as decimal
                // separator, the form a number input uses, whatever the user's locale.
                AddInput(b, 5, "number", employeeDetails.MaxSubmissionsAsApprentice, value => employeeDetails.MaxSubmissionsAsApprentice = value, CultureInfo.InvariantCulture);
                b.CloseElement();
                b.OpenElement(6, "td");
                b.AddMarkupContent(7, "<span>Max Renewals</span>");
                AddInput(b, 8, "number", employeeDetails.MaxRenewalsAsApprentice, value => employeeDetails.MaxRenewalsAsApprentice = value, CultureInfo.InvariantCulture);
                b.CloseElement();
                b.CloseElement();
                b.OpenElement(9, "tr");
                b.OpenElement(10, "td");
                b.AddMarkupContent(11, "<span>Max Apprentice Renewals</span>");
                AddInput(b, 12, "number", employeeDetails.MaxRenewalsAssigned, value => employeeDetails.MaxRenewalsAssigned = value, CultureInfo.InvariantCulture);
                b.CloseElement();
                b.AddMarkupContent(13, "<td></td>");
                b.CloseElement();
                b.CloseElement();
            });

            AddRow(builder, 21, "Birthday", b =>
            {
                b.OpenElement(0, "table");
                b.AddAttribute(1, "class", "table table-borderless");
                b.OpenElement(2, "tr");
                b.OpenElement(3, "td");
                b.AddMarkupContent(4, "<span>Month</span>");
                // Month values run 1 to 12. Each option is also marked selected when it equals
                // BirthMonthOfYear, so a stored 5 shows May's entry, "5", selected.
                AddSelect(b, 5, employeeDetails.BirthMonthOfYear, value => employeeDetails.BirthMonthOfYear = value, true,
                    Enumerable.Range(1, 12).Select(month => new SelectOption(month, month, month == employeeDetails.BirthMonthOfYear)));
                b.CloseElement();
                b.OpenElement(6, "td");
                b.AddMarkupContent(7, "<span>Day</span>");
                // Days run 1 to 31 for every month, so no date check happens here, and a day such
                // as 31 can be picked with month 2.
                AddSelect(b, 8, employeeDetails.BirthDayOfMonth, value => employeeDetails.BirthDayOfMonth = value, true,
                    Enumerable.Range(1, 31).Select(day => new SelectOption(day, day, day == employeeDetails.BirthDayOfMonth)));
                b.CloseElement();
                b.CloseElement();
                b.CloseElement();
            });

            AddRow(builder, 22, "Hire Date", b =>
            {
                b.OpenElement(0, "div");
                b.AddAttribute(1, "class", "input-group");
                b.OpenElement(2, "input");
                b.AddAttribute(3, "type", "date");
                b.AddAttribute(4, "class", "form-control");
                // A date input takes and returns yyyy-MM-dd text, so that format is used in both
                // directions with invariant culture.
                b.AddAttribute(5, "value", BindConverter.FormatValue(employeeDetails.HireDateZoned, "yyyy-MM-dd", CultureInfo.InvariantCulture));
                // The lambda's parameter type is written out so CreateBinder picks the
                // DateTimeOffset overload with a format string.
                b.AddAttribute(6, "onchange", EventCallback.Factory.CreateBinder(this, (DateTimeOffset value) => employeeDetails.HireDateZoned = value,
                    employeeDetails.HireDateZoned, "yyyy-MM-dd", CultureInfo.InvariantCulture));
                b.SetUpdatesAttributeName("value");
                b.CloseElement();
                b.CloseElement();
            });

            // The checkbox row is built inline rather than through AddRow because its first cell
            // holds a checkbox instead of a label.
            builder.OpenElement(23, "tr");
            builder.OpenElement(24, "td");
            builder.AddAttribute(25, "class", "align-content-center");
            AddCheckbox(builder, 26, "isDisabled", "Disabled", employeeDetails.IsDisabled, value => employeeDetails.IsDisabled = value);
            builder.CloseElement();
            builder.OpenElement(27, "td");
            builder.OpenElement(28, "table");
            builder.AddAttribute(29, "class", "table table-borderless");
            builder.OpenElement(30, "tr");
            builder.OpenElement(31, "td");
            AddCheckbox(builder, 32, "limitToAssigned", " Limit to Assigned", employeeDetails.LimitToAssigned, value => employeeDetails.LimitToAssigned = value);
            builder.CloseElement();
            builder.OpenElement(33, "td");
            AddCheckbox(builder, 34, "limitToOffice", " Limit to Office", employeeDetails.LimitToOffice, value => employeeDetails.LimitToOffice = value);
            builder.CloseElement();
            builder.CloseElement();
            builder.OpenElement(35, "tr");
            builder.OpenElement(36, "td");
            AddCheckbox(builder, 37, "canReceiveTasks", " Can Receive Tasks", employeeDetails.CanReceiveTasks, value => employeeDetails.CanReceiveTasks = value);
            builder.CloseElement();
            builder.AddMarkupContent(38, "<td></td>");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            // Closes the checkbox row's tr; the next two calls close the tbody and the outer table
            // opened at the top of the form.
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(39, "div");
            builder.AddAttribute(40, "class", "d-flex justify-content-end");
            // BSButton is a component, so its CSS class and click handler are passed as component
            // parameters, not HTML attributes.
            builder.OpenComponent<BSButton>(41);
            builder.AddComponentParameter(42, "Class", "btn btn-primary me-2");
            // EventCallback.Factory ties the callback to this component, which re-renders after
            // the handler runs.
            builder.AddComponentParameter(43, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => UpdateEmployeeDetails()));
            // ChildContent is passed as a RenderFragment, so the button's label is itself a small
            // render step with its own sequence 0.
            builder.AddAttribute(44, "ChildContent", (RenderFragment)(b => b.AddContent(0, "Save Changes")));
            builder.CloseComponent();
            builder.AddContent(45, " ");
            builder.OpenComponent<BSButton>(46);
            builder.AddComponentParameter(47, "Class", "btn btn-secondary");
            builder.AddComponentParameter(48, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Cancel()));
            builder.AddAttribute(49, "ChildContent", (RenderFragment)(b => b.AddContent(0, "Cancel")));
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(50, "div");
            builder.AddAttribute(51, "class", "modal");
            builder.AddAttribute(52, "tabindex", "-1");
            // The modal stays in the tree all the time and is only shown or hidden through the
            // inline display style, driven by modalIsVisible.
            builder.AddAttribute(53, "style", $"display: {(modalIsVisible ? "block" : "none")};");
            builder.OpenElement(54, "div");
            builder.AddAttribute(55, "class", "modal-dialog");
            builder.OpenElement(56, "div");
            builder.AddAttribute(57, "class", "modal-content");
            builder.OpenElement(58, "div");
            builder.AddAttribute(59, "class", "modal-header");
            builder.AddMarkupContent(60, "<h5 class=\"modal-title\"></h5>");
            builder.OpenElement(61, "button");
            builder.AddAttribute(62, "type", "button");
            builder.AddAttribute(63, "class", "btn-close");
            builder.AddAttribute(64, "data-dismiss", "modal");
            builder.AddAttribute(65, "aria-label", "Close");
            // The close button and the Okay button both call modalClose, so either one hides the
            // dialog the same way.
            builder.AddAttribute(66, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => modalClose()));
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(67, "<div class=\"modal-body\"><span>Sucessfully Edited your details!</span></div>");
            builder.OpenElement(68, "div");
            builder.AddAttribute(69, "class", "modal-footer");
            builder.OpenComponent<BSButton>(70);
            builder.AddComponentParameter(71, "class", "btn-primary d-flex justify-content-lg-center");
            builder.AddComponentParameter(72, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => modalClose()));
            builder.AddAttribute(73, "ChildContent", (RenderFragment)(b => b.AddContent(0, "Okay")));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Opens a region so the row's own numbers 0–3 do not clash with numbers at the call site.
        /// AddContent then runs content into the same builder inside a further region, so helpers
        /// called in the fragment can start again at 0.
        /// </summary>
        private static void AddRow(RenderTreeBuilder builder, int sequence, string label, RenderFragment content)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "tr");
            // The label goes into raw markup without encoding, so it must be trusted text such as
            // the literals this class passes.
            builder.AddMarkupContent(1, $"<td class=\"align-content-center\">{label}</td>");
            builder.OpenElement(2, "td");
            builder.AddContent(3, content);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Binds one input to a value of type T. The value is formatted into the value attribute,
        /// and onchange parses the browser's text back to T with the same culture before calling
        /// setter. A null culture means the current culture.
        /// </summary>
        private void AddInput<T>(RenderTreeBuilder builder, int sequence, string inputType, T value, Action<T> setter, CultureInfo culture = null, string maxLength = null)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "input-group");
            builder.OpenElement(2, "input");
            builder.AddAttribute(3, "type", inputType);
            builder.AddAttribute(4, "class", "form-control");
            builder.AddAttribute(5, "maxlength", maxLength);
            builder.AddAttribute(6, "value", BindConverter.FormatValue(value, culture));
            // The binder is built from the current value, so each render makes a new handler
            // holding the latest value.
            builder.AddAttribute(7, "onchange", EventCallback.Factory.CreateBinder(this, setter, value, culture));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Works like AddInput but for a select, always using the current culture. Options are
        /// added as children, so the select's value attribute decides which option is shown unless
        /// an option sets Selected.
        /// </summary>
        private void AddSelect<T>(RenderTreeBuilder builder, int sequence, T value, Action<T> setter, bool includePlaceholder, IEnumerable<SelectOption> options)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "input-group");
            builder.OpenElement(2, "select");
            builder.AddAttribute(3, "class", "form-select");
            builder.AddAttribute(4, "value", BindConverter.FormatValue(value, (CultureInfo)null));
            builder.AddAttribute(5, "onchange", EventCallback.Factory.CreateBinder(this, setter, value, (CultureInfo)null));
            builder.SetUpdatesAttributeName("value");
            AddOptions(builder, 6, includePlaceholder, options);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// The placeholder has an empty value attribute, so choosing it sends empty text to the
        /// binder.
        /// </summary>
        private static void AddOptions(RenderTreeBuilder builder, int sequence, bool includePlaceholder, IEnumerable<SelectOption> options)
        {
            builder.OpenRegion(sequence);
            if (includePlaceholder)
            {
                builder.OpenElement(0, "option");
                builder.AddAttribute(1, "value");
                builder.AddContent(2, "-- Select --");
                builder.CloseElement();
            }
            foreach (SelectOption option in options)
            {
                // Numbers 3–6 are reused for each option. That is allowed because every option
                // comes from the same place in the code, and the diff matches them in order.
                builder.OpenElement(3, "option");
                builder.AddAttribute(4, "value", option.Value);
                // A false Selected means the attribute is left out; only true writes selected on
                // the option.
                builder.AddAttribute(5, "selected", option.Selected);
                builder.AddContent(6, option.Text);
                builder.CloseElement();
            }
            builder.CloseRegion();
        }

        /// <summary>
        /// Formatting a bool yields a bool, so checked is written only when value is true. Onchange
        /// passes the new checked state to setter.
        /// </summary>
        private void AddCheckbox(RenderTreeBuilder builder, int sequence, string id, string label, bool value, Action<bool> setter)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "input-group");
            builder.OpenElement(2, "input");
            builder.AddAttribute(3, "type", "checkbox");
            builder.AddAttribute(4, "id", id);
            builder.AddAttribute(5, "class", "m-1");
            builder.AddAttribute(6, "checked", BindConverter.FormatValue(value));
            builder.AddAttribute(7, "onchange", EventCallback.Factory.CreateBinder(this, setter, value));
            // Names checked, not value, as the updated attribute, because checked is what a
            // checkbox change alters.
            builder.SetUpdatesAttributeName("checked");
            builder.CloseElement();
            // The label is a span after the input, not a label element tied to the id, so clicking
            // the text does not toggle the box.
            builder.AddMarkupContent(8, $" <span>{label}</span>");
            builder.CloseElement();
            builder.CloseRegion();
        }
    }
}
