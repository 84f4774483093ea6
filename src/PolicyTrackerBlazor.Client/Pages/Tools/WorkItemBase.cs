/*
 * Tracks one work item card's checkbox: each toggle sets the card's IsSelected, moves the shared
 * selection count up or down by one, reports the new count to the parent through
 * TotalSelectedChanged, then runs OnChange.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using ZenvotraApi.Shared.Tfs;
using PolicyTrackerBlazor.Client.Shared;

namespace PolicyTrackerBlazor.Client.Pages.Tools;

public class WorkItemBase : PolicyTrackerBlazorComponentBase
{
    [Parameter] public CardModel CardModel { get; set; }
    [Parameter] public int TotalSelected { get; set; }
    [Parameter] public EventCallback<int> TotalSelectedChanged { get; set; }
    [Parameter] public Action OnChange { get; set; }
    public async Task ChangeChecked(ChangeEventArgs e)
    {
        var isChecked = (bool)(e.Value ?? false);
        TotalSelected = isChecked ? TotalSelected + 1 : TotalSelected - 1;
        CardModel.IsSelected = isChecked;

        await TotalSelectedChanged.InvokeAsync(TotalSelected);

        OnChange();
    }
}
