/*
 * Builds a large BlazorStrap modal for renaming a document, with a fixed heading, a text box bound
 * both ways to Doc.FileName and a Save button that calls SaveRename. The text box is rendered only
 * when Doc is set. After rendering, the BSModal instance is stored in the DocModal member so other
 * code in the component can reach it.
 */
using BlazorStrap;
using BlazorStrap.V5;
using Blazored.Modal;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using PolicyTrackerBlazor.Shared.Models;
using System;
using System.Linq.Expressions;
using System.Net.Http;
using System.Net.Http.Json;
using System.Security.Claims;
using ZenvotraApi.Shared;
using ZenvotraApi.Shared.Pulse;
using Timer = System.Timers.Timer;

namespace PolicyTrackerBlazor.Client.Pages.Pulse
{
    /// <summary>
    /// Requires callers of this component to hold the Employee role.
    /// </summary>
    [Authorize(Roles = "Employee")]
    public class DocModal : DocModalBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<BSModal>(0);
            builder.AddComponentParameter(1, "Size", BlazorStrap.V5.Size.Large);
            // Each nested RenderFragment gets its own builder (modal, header, content, button), so
            // the sequence numbers inside a fragment only need to be stable within that fragment.
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(modal =>
            {
                modal.OpenComponent<BSModalHeader>(3);
                modal.AddAttribute(4, "ChildContent", (RenderFragment)(header =>
                {
                    header.AddMarkupContent(5, "<h5>Rename Doc</h5>");
                }));
                modal.CloseComponent();

                modal.OpenComponent<BSModalContent>(7);
                modal.AddAttribute(8, "ChildContent", (RenderFragment)(content =>
                {
                    // With Doc null the modal body renders empty, so nothing dereferences
                    // Doc.FileName in the value, callback or expression.
                    if (Doc is not null)
                    {
                        content.OpenComponent<BSInput<string>>(9);
                        content.AddComponentParameter(10, "InputType", InputType.Text);
                        content.AddComponentParameter(11, "Class", "form-control");
                        content.AddAttribute(12, "autofocus", true);
                        // Value, ValueChanged and ValueExpression together form a two-way binding:
                        // typing calls the callback, which writes back into Doc.FileName, and the
                        // expression names the bound field for form handling.
                        content.AddComponentParameter(13, "Value", Doc.FileName);
                        // Passing this as the receiver makes the component re-render after each
                        // change.
                        content.AddComponentParameter(14, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Doc.FileName = value));
                        content.AddComponentParameter(15, "ValueExpression", (Expression<Func<string>>)(() => Doc.FileName));
                        content.CloseComponent();
                    }
                }));
                modal.CloseComponent();

                modal.OpenComponent<BSModalFooter>(17);
                modal.AddAttribute(18, "ChildContent", (RenderFragment)(footer =>
                {
                    footer.OpenComponent<BSButton>(19);
                    footer.AddComponentParameter(20, "Class", "btn btn-primary");
                    // Save calls SaveRename on the base class.
                    footer.AddComponentParameter(21, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SaveRename));
                    footer.AddAttribute(22, "ChildContent", (RenderFragment)(button =>
                    {
                        button.AddContent(23, "Save");
                    }));
                    footer.CloseComponent();
                }));
                modal.CloseComponent();
            }));
            // The reference is assigned once rendering has run, so DocModal stays null until the
            // first render completes.
            builder.AddComponentReferenceCapture(24, value => this.DocModal = (BSModal)value);
            builder.CloseComponent();
        }
    }
}
