/*
 * Lists a sprint's backlog cards as clickable links in an ordered list. A card is styled as done
 * when the current EmployeeGuid already has an estimate on it, and gets a "(Q)" marker when it has
 * any questions. Clicking a card hands that Backlog to the parent through SwapBacklog.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using PolicyTrackerBlazor.Shared;
using ZenvotraApi.Shared;
using ZenvotraApi.Shared.Planning;
using ZenvotraTools;

namespace PolicyTrackerBlazor.Client.Pages;
[Authorize(Roles = "Employee")]
public class SprintNavigation : ComponentBase
{
    [Parameter]
    public Guid EmployeeGuid { get; set; }
    [Parameter]
    public List<Backlog> SprintList { get; set; }
    [Parameter]
    public EventCallback<Backlog> SwapBacklog { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(0, "<h5 class=\"text-start\">Cards</h5>\r\n");
        builder.OpenElement(1, "ol");
        // SprintList must be set by the parent. A null list throws when enumerated, and an empty
        // list renders an empty ol.
        foreach (Backlog backlog in SprintList)
        {
            bool hasQuestions = backlog.Questions.Any();
            builder.OpenElement(2, "li");
            builder.OpenElement(3, "a");
            // For example, if this employee has estimated the card, the class is "text-break
            // text-success". Otherwise it is "text-break " with a trailing space.
            string estimatedClass = backlog.Estimates.Any(estimate => estimate.EmployeeGuid == EmployeeGuid) ? "text-success" : "";
            builder.AddAttribute(4, "class", "text-break " + estimatedClass);
            // Each foreach iteration has its own backlog variable, so each link's click handler
            // passes its own card.
            builder.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SwapBacklogHandler(backlog)));
            builder.AddContent(6, backlog.Title);
            if (hasQuestions)
            {
                builder.AddMarkupContent(7, "<span class=\"text-info\">(Q)</span>");
            }
            builder.CloseElement();
            builder.CloseElement();
        }
        builder.CloseElement();
    }

    private async Task SwapBacklogHandler(Backlog backlog)
    {
        await SwapBacklog.InvokeAsync(backlog);
    }
}
