/*
 * Routes Employee-role users at a GUID-bearing URL to NewMarketSummaryComponent. It renders
 * nothing but that component, passing on the route's FlexResponseGuid, so the page itself holds no
 * state or logic.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using ZenvotraComponentLibraryEx.Components;

namespace PolicyTrackerBlazor.Client.Pages;

[Authorize(Roles = "Employee")]
[Route("/MarketSummary/{FlexResponseGuid:guid}")]
public class MarketSummary : ComponentBase
{
    [Parameter]
    public Guid FlexResponseGuid { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<NewMarketSummaryComponent>(0);
        builder.AddComponentParameter(1, nameof(NewMarketSummaryComponent.FlexResponseGuid), FlexResponseGuid);
        builder.CloseComponent();
    }
}
