/*
 * Draws the admin tools page: a heading, a search box, a grid of cards for the tool entries whose
 * IsVisible is set, and a small style block, or only a loading notice while Loading is true.
 * Loading, TitleCards and OnSearch come from AdminMainBase. The search box calls OnSearch on every
 * input event. This render code reads only IsVisible, so whatever sets that flag decides which
 * cards appear.
 */
using PolicyTrackerBlazor.Client.Shared;
using ZenvotraApi.Shared;
using Microsoft.AspNetCore.Authorization;
using Microsoft.JSInterop;
using System.Net.Http.Json;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System.Linq.Expressions;
using System.Linq;

namespace PolicyTrackerBlazor.Client.Pages
{
    [Authorize(Roles = "Employee")]
    [Route("/AdminMain")]
    public class AdminMain: AdminMainBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (!Loading)
            {
                builder.AddMarkupContent(0, "<h1 style=\"text-align: center;\">Admin Tools</h1>");

                // search bar
                builder.OpenElement(1, "div");
                builder.AddAttribute(2, "class", "topnav");
                builder.OpenElement(3, "input");
                builder.AddAttribute(4, "class", "form-control searchBar");
                // oninput raises OnSearch on each keystroke, rather than when the box loses focus
                // as onchange would.
                builder.AddAttribute(5, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, OnSearch));
                builder.AddAttribute(6, "type", "text");
                builder.AddAttribute(7, "placeholder", "Search Tools Here..");
                builder.CloseElement();
                builder.CloseElement();

                // tool cards
                builder.OpenElement(9, "div");
                builder.AddAttribute(10, "class", "container");
                builder.OpenElement(11, "div");
                builder.AddAttribute(12, "class", "row");
                // Cards are filtered at render time and not removed from TitleCards, so a card
                // that becomes visible again comes back without reloading the list.
                foreach (TitleCard titleCard in TitleCards.Where(c => c.IsVisible))
                {
                    // Sequence numbers are tied to the source position, so every loop iteration
                    // reuses 13 to 26, and Blazor matches cards between renders by position
                    // because no key is set.
                    builder.OpenElement(13, "div");
                    builder.AddAttribute(14, "class", "mb-1 col-sm-1 col-md-4 col-lg-3");
                    builder.OpenElement(15, "div");
                    builder.AddAttribute(16, "class", "card border-light mb-3 shadow-sm rounded");

                    // Only the header sits inside the anchor, so the title is the link and the
                    // description below it is plain text.
                    builder.OpenElement(17, "a");
                    builder.AddAttribute(18, "href", titleCard.Navigation);
                    builder.OpenElement(19, "div");
                    builder.AddAttribute(20, "class", "card-header fw-bold text-decoration-underline");
                    builder.AddContent(21, titleCard.Title);
                    builder.CloseElement();
                    builder.CloseElement();

                    builder.OpenElement(23, "div");
                    builder.AddAttribute(24, "class", "card-body bg-light");
                    builder.OpenElement(25, "p");
                    builder.AddContent(26, titleCard.Description);
                    builder.CloseElement();
                    builder.CloseElement();

                    builder.CloseElement();
                    builder.CloseElement();
                }
                builder.CloseElement();
                builder.CloseElement();

                builder.AddMarkupContent(28,
                    "<style>\r\n" +
                    "        .searchBar {\r\n" +
                    "            margin: 20px;\r\n" +
                    "        }\r\n\r\n" +
                    "        .card-header {\r\n" +
                    "            background-color: #212529;\r\n" +
                    "            color: white;\r\n" +
                    "        }\r\n\r\n" +
                    "        .card-body p {\r\n" +
                    "            font-size: 14px;\r\n" +
                    "        }\r\n" +
                    "    </style>");
                // Returning here keeps the loading notice out of a loaded page.
                return;
            }

            builder.AddMarkupContent(29, "<div>Loading...</div>");
        }
    }
}
