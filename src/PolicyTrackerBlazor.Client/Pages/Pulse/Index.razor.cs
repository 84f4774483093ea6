/*
 * Renders the Pulse dashboard page, reachable at two routes for users in the Employee role. Once
 * data has loaded it shows two tables of record counts with the same layout. The first table is
 * built from RequireReviewList and the second from FilteredDashboard. Each table groups rows by
 * Status and then SubStatus and gives each DateBand its own column. Between the tables sit program
 * and broker drop-downs and an insured-name search box, whose handlers (ChangeProgram,
 * ChangeBroker, HandleChange) live in the base class. Clicking a count calls LoadBandDetails, and
 * a BandDetailsModal is always rendered, with its instance captured into BandDetails.
 */
using Blazored.Modal;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using PolicyTrackerBlazor.Shared.Models;
using System;
using System.Data;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Security.Claims;
using ZenvotraApi.Shared;
using ZenvotraApi.Shared.Pulse;
using Timer = System.Timers.Timer;

namespace PolicyTrackerBlazor.Client.Pages.Pulse
{
    [Authorize(Roles = "Employee")]
    [Route("/Pulse")]
    [Route("/Pulse/Index")]
    public class Index : IndexBase
    {
        /// <summary>
        /// Sequence numbers are fixed per position in this method; loop bodies reuse the same
        /// numbers on every iteration, which is what the render diff expects for repeated content.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // While DataIsLoading is true only the modal below is rendered, so the BandDetails
            // reference still exists during loading.
            if (!DataIsLoading)
            {
                builder.OpenElement(0, "div");
                builder.AddAttribute(1, "class", "row");
                builder.OpenElement(2, "div");
                builder.AddAttribute(3, "class", "col-12");
                builder.AddMarkupContent(4, "<h3>Require Review</h3>");
                builder.OpenElement(5, "table");
                builder.AddAttribute(6, "class", "table table-bordered");
                builder.OpenElement(7, "thead");
                builder.AddAttribute(8, "class", "table-dark");
                builder.OpenElement(9, "tr");
                // The empty corner cell sits above the sub-status label column; the band headings
                // follow in DateBands order, which the body cells repeat so counts line up under
                // their headings.
                builder.AddMarkupContent(10, "<th></th>");
                foreach (DateBand headerBand in DateBands)
                {
                    builder.OpenElement(11, "th");
                    builder.AddContent(12, headerBand.BandName);
                    builder.CloseElement();
                }
                builder.CloseElement();
                builder.CloseElement();
                builder.OpenElement(14, "tbody");
                // GroupBy keeps statuses in the order they first appear in the list; only the
                // sub-status rows inside each status are sorted.
                foreach (IGrouping<string, PulseDashboard> statusGroup in RequireReviewList.GroupBy(g => g.Status))
                {
                    builder.OpenElement(15, "tr");
                    builder.OpenElement(16, "th");
                    // The status heading row is a single cell spanning seven columns.
                    builder.AddAttribute(17, "colspan", "7");
                    builder.AddAttribute(18, "class", "table-secondary");
                    builder.AddContent(19, statusGroup.Key);
                    builder.CloseElement();
                    builder.CloseElement();
                    foreach (IGrouping<string, PulseDashboard> subStatusGroup in statusGroup.GroupBy(i => i.SubStatus).OrderBy(d => d.Key))
                    {
                        // A group is never empty, so First cannot throw; the
                        // UnderwriterSubStatusId and PolicyStatusId sent by every link in this row
                        // come from this first record only.
                        PulseDashboard firstSub = subStatusGroup.First();
                        builder.OpenElement(20, "tr");
                        builder.OpenElement(21, "td");
                        builder.AddContent(22, subStatusGroup.Key);
                        builder.CloseElement();
                        foreach (DateBand band in DateBands)
                        {
                            builder.OpenElement(23, "td");
                            builder.OpenElement(24, "a");
                            // band and firstSub are fresh variables on each loop pass, so each
                            // link's lambda passes its own cell's band name rather than the last
                            // one.
                            builder.AddAttribute(25, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => LoadBandDetails(band.BandName, firstSub.UnderwriterSubStatusId, firstSub.PolicyStatusId)));
                            // Counts the group's records whose DateBandName equals this band's
                            // name; for example, with records in bands A, A and B, the A cell
                            // shows 2, the B cell 1 and any other band 0. A record whose band name
                            // matches no DateBand is counted in no cell.
                            builder.AddContent(26, subStatusGroup.Count(s => s.DateBandName == band.BandName));
                            builder.CloseElement();
                            builder.CloseElement();
                        }
                        builder.CloseElement();
                    }
                }
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();

                builder.OpenElement(27, "div");
                builder.AddAttribute(28, "class", "row mt-3 mb-2 align-items-end");
                builder.OpenElement(29, "div");
                builder.AddAttribute(30, "class", "col-12 col-md");
                builder.AddMarkupContent(31, "<label class=\"form-label\">Programs</label>");
                builder.OpenElement(32, "select");
                builder.AddAttribute(33, "class", "form-select");
                // ChangeProgram receives the selected option's value through ChangeEventArgs;
                // choosing Select... sends the empty value.
                builder.AddAttribute(34, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, ChangeProgram));
                builder.OpenElement(35, "option");
                // An attribute added with no value renders as a bare attribute, here an empty
                // value, and makes Select... the initial choice.
                builder.AddAttribute(36, "value");
                builder.AddAttribute(37, "selected");
                builder.AddContent(38, "Select...");
                builder.CloseElement();
                foreach (string program in ProgramSelectList)
                {
                    builder.OpenElement(39, "option");
                    builder.AddAttribute(40, "value", program);
                    builder.AddContent(41, program);
                    builder.CloseElement();
                }
                builder.CloseElement();
                builder.CloseElement();
                builder.OpenElement(43, "div");
                builder.AddAttribute(44, "class", "col-12 col-md");
                builder.AddMarkupContent(45, "<label class=\"form-label\">Brokers</label>");
                builder.OpenElement(46, "select");
                builder.AddAttribute(47, "class", "form-select");
                // Works like the program list, passing the chosen broker, or an empty value for
                // Select..., to ChangeBroker.
                builder.AddAttribute(48, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, ChangeBroker));
                builder.OpenElement(49, "option");
                builder.AddAttribute(50, "value");
                builder.AddAttribute(51, "selected");
                builder.AddContent(52, "Select...");
                builder.CloseElement();
                foreach (string broker in BrokersSelectList)
                {
                    builder.OpenElement(53, "option");
                    builder.AddAttribute(54, "value", broker);
                    builder.AddContent(55, broker);
                    builder.CloseElement();
                }
                builder.CloseElement();
                builder.CloseElement();
                builder.OpenElement(57, "div");
                builder.AddAttribute(58, "class", "col-12 col-md");
                builder.AddMarkupContent(59, "<label class=\"form-label\">Search</label>");
                builder.OpenElement(60, "input");
                builder.AddAttribute(61, "class", "form-control");
                // oninput fires on every keystroke, not only when the box loses focus, so
                // HandleChange gets the current text after each edit.
                builder.AddAttribute(62, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, HandleChange));
                builder.AddAttribute(63, "placeholder", "Search insured name");
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();

                builder.OpenElement(65, "div");
                builder.AddAttribute(66, "class", "row");
                builder.OpenElement(67, "div");
                builder.AddAttribute(68, "class", "col-12");
                builder.OpenElement(69, "table");
                builder.AddAttribute(70, "class", "table table-bordered");
                builder.OpenElement(71, "thead");
                builder.AddAttribute(72, "class", "table-dark");
                builder.OpenElement(73, "tr");
                builder.AddMarkupContent(74, "<th></th>");
                foreach (DateBand headerBand in DateBands)
                {
                    builder.OpenElement(75, "th");
                    builder.AddContent(76, headerBand.BandName);
                    builder.CloseElement();
                }
                builder.CloseElement();
                builder.CloseElement();
                builder.OpenElement(78, "tbody");
                // Same grouping, ordering and click handling as the Require Review table, built
                // from FilteredDashboard instead.
                foreach (IGrouping<string, PulseDashboard> statusGroup in FilteredDashboard.GroupBy(g => g.Status))
                {
                    builder.OpenElement(79, "tr");
                    builder.OpenElement(80, "th");
                    builder.AddAttribute(81, "colspan", "7");
                    builder.AddAttribute(82, "class", "table-secondary");
                    builder.AddContent(83, statusGroup.Key);
                    builder.CloseElement();
                    builder.CloseElement();
                    foreach (IGrouping<string, PulseDashboard> subStatusGroup in statusGroup.GroupBy(i => i.SubStatus).OrderBy(d => d.Key))
                    {
                        PulseDashboard firstSub = subStatusGroup.First();
                        builder.OpenElement(84, "tr");
                        builder.OpenElement(85, "td");
                        builder.AddContent(86, subStatusGroup.Key);
                        builder.CloseElement();
                        foreach (DateBand band in DateBands)
                        {
                            builder.OpenElement(87, "td");
                            builder.OpenElement(88, "a");
                            builder.AddAttribute(89, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => LoadBandDetails(band.BandName, firstSub.UnderwriterSubStatusId, firstSub.PolicyStatusId)));
                            // Each cell's count is worked out the same way as in the first table,
                            // here over the filtered records.
                            builder.AddContent(90, subStatusGroup.Count(s => s.DateBandName == band.BandName));
                            builder.CloseElement();
                            builder.CloseElement();
                        }
                        builder.CloseElement();
                    }
                }
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.OpenComponent<BandDetailsModal>(91);
            // The reference is set after rendering, so BandDetails is null until the first render
            // has run.
            builder.AddComponentReferenceCapture(92, value => BandDetails = (BandDetailsModal)value);
            builder.CloseComponent();
        }
    }
}
