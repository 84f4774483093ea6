using PolicyTrackerBlazor.Client.Shared;
using Microsoft.AspNetCore.Components;
using ZenvotraApi.Shared.Tfs;

namespace PolicyTrackerBlazor.Client.Pages.Tools
{
    /// <summary>
    /// Table of one project's cards with a check-all box; OnChange lets the parent recount its
    /// selection.
    /// </summary>
    public class ReleaseTableBase : PolicyTrackerBlazorComponentBase
    {
        // Parameters from the parent component
        [Parameter]
        public string? Name { get; set; }
        [Parameter]
        public List<CardModel> CardModels { get; set; } = new List<CardModel>();
        [Parameter]
        public bool IsCheckAll { get; set; } = true; // Set to true to check all work items
        [Parameter]
        public Action OnChange { get; set; } = null!; // Override non-nullable error CS8618

        public bool IsCheckedAll()
        {
            // Check if all work items are checked
            return TotalSelectedCards == CardModels.Count;
        }

        public int TotalSelectedCards { get; set; } = 0;

        protected override async Task OnParametersSetAsync()
        {
            // Recounted whenever the parent hands in its cards, so a new card list (cards deleted or
            // a project dropped) gets its own count.
            TotalSelectedCards = CardModels.Count(c => c.IsSelected);
            StateHasChanged();
        }

        public void OnCheckAllChanged(ChangeEventArgs e)
        {
            // The unboxing cast throws if the checkbox sends a non-bool value.
            bool isChecked = (bool)(e.Value ?? false);
            TotalSelectedCards = isChecked ? CardModels.Count : 0;
            foreach (var workItem in CardModels)
            {
                workItem.IsSelected = isChecked;
            }
            // The parent must set OnChange; a null delegate throws here.
            OnChange.Invoke();
            StateHasChanged();
        }
    }
}
