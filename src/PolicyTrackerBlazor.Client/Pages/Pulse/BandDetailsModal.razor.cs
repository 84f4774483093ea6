/*
 * Renders a large, scrollable BlazorStrap modal that lists dashboard rows in a bordered table,
 * built directly with RenderTreeBuilder calls. BuildRenderTree opens the modal and passes
 * BuildModalSections as its child content. That method in turn nests the header, table and footer
 * builders, each as its own fragment. The rendered modal instance is captured into
 * BandDetailsModal so that inherited show and hide logic can drive it. The footer button closes it
 * through HideModal.
 */
using BlazorStrap.V5;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using ZenvotraApi.Shared;

namespace PolicyTrackerBlazor.Client.Pages.Pulse
{

    [Authorize(Roles = "Employee")]
    public class BandDetailsModal : BandDetailsModalBase
    {
        /// <summary>
        /// The header row is added as a single raw markup frame, so it is not diffed cell by cell;
        /// its four columns must stay in the same order as the cells the row loop writes.
        /// </summary>
        private const string TableHeaderMarkup =
            "<thead class=\"table-secondary\"><tr>" +
            "<th>Insured</th>" +
            "<th>Effective Date</th>" +
            "<th>Rep</th>" +
            "<th>Program</th>" +
            "</tr></thead>";

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<BSModal>(0);
            builder.AddComponentParameter(1, "Size", Size.Large);
            builder.AddComponentParameter(2, "IsScrollable", true);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)BuildModalSections);
            // Stores the rendered BSModal instance so code outside the render tree can open and
            // close it; Blazor assigns the reference only after the component has rendered.
            builder.AddComponentReferenceCapture(39, modal => this.BandDetailsModal = (BSModal)modal);
            builder.CloseComponent();
        }

        private void BuildModalSections(RenderTreeBuilder builder)
        {
            builder.OpenComponent<BSModalHeader>(4);
            builder.AddAttribute(5, "ChildContent", (RenderFragment)BuildHeader);
            builder.CloseComponent();

            builder.OpenComponent<BSModalContent>(10);
            builder.AddAttribute(11, "ChildContent", (RenderFragment)BuildContent);
            builder.CloseComponent();

            builder.OpenComponent<BSModalFooter>(31);
            builder.AddAttribute(32, "ChildContent", (RenderFragment)BuildFooter);
            builder.CloseComponent();
        }

        private void BuildHeader(RenderTreeBuilder builder)
        {
            builder.OpenElement(6, "h5");
            builder.AddAttribute(7, "class", "modal-title");
            builder.AddContent(8, Title);
            builder.CloseElement();
        }

        private void BuildContent(RenderTreeBuilder builder)
        {
            builder.OpenElement(12, "table");
            builder.AddAttribute(13, "class", "table table-bordered");
            builder.AddMarkupContent(14, TableHeaderMarkup);
            builder.OpenElement(15, "tbody");
            // Writes one row per Dashboard item, reusing the same sequence numbers on each pass,
            // which is what Blazor's diffing expects inside loops; an empty Dashboard renders only
            // the header.
            foreach (PulseDashboard row in Dashboard)
            {
                builder.OpenElement(16, "tr");

                builder.OpenElement(17, "td");
                builder.OpenElement(18, "a");
                // Guid.ToString() uses the hyphenated 36-character form, so each link reads
                // /Pulse/Details/ followed by that text.
                builder.AddAttribute(19, "href", "/Pulse/Details/" + row.CarrierSubmissionGuid.ToString());
                builder.AddContent(20, row.InsuredName);
                builder.CloseElement();
                builder.CloseElement();

                builder.OpenElement(22, "td");
                // ToShortDateString follows the current culture's short date pattern, so the shown
                // format changes with the app's culture.
                builder.AddContent(23, row.EffectiveDate.ToShortDateString());
                builder.CloseElement();

                builder.OpenElement(25, "td");
                builder.AddContent(26, row.PrimaryRep);
                builder.CloseElement();

                builder.OpenElement(28, "td");
                builder.AddContent(29, row.ProgramName);
                builder.CloseElement();

                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
        }

        private void BuildFooter(RenderTreeBuilder builder)
        {
            builder.OpenComponent<BSButton>(33);
            builder.AddComponentParameter(34, "Class", "btn btn-secondary");
            builder.AddComponentParameter(35, "CloseSize", "Sm");
            // Creating the callback with this as receiver runs HideModal on this component and
            // lets it re-render after the click.
            builder.AddComponentParameter(36, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => HideModal()));
            builder.AddAttribute(37, "ChildContent", (RenderFragment)(content => content.AddContent(38, "Close")));
            builder.CloseComponent();
        }
    }
}
