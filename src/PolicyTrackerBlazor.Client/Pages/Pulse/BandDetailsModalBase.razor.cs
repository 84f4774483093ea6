/*
 * Backs a modal that lists dashboard rows for one band. LoadModal sets the title and rows and then
 * opens the modal, and HideModal closes it. BandDetailsModal must be assigned before either call,
 * since both use it directly.
 */
using BlazorStrap.Shared.Components.Modal;
using BlazorStrap.V5;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using PolicyTrackerBlazor.Client.Pages.Tools;
using PolicyTrackerBlazor.Client.Shared;
using ZenvotraApi.Shared;

namespace PolicyTrackerBlazor.Client.Pages.Pulse
{
    public class BandDetailsModalBase : PolicyTrackerBlazorComponentBase
    {
        #region - Properties -
        public BSModal BandDetailsModal;
        public string Title { get; set; }
        #endregion - Properties -
        #region - Collections -
        public List<PulseDashboard> Dashboard { get; set; } = new List<PulseDashboard>();
        #endregion - Collections -

        #region - Lifecycle Methods -
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
        }
        #endregion - Lifecycle Methods -

        #region - Methods -
        public async Task LoadModal(string bandName, List<PulseDashboard> filteredList)
        {
            // For a bandName of "Gold", the title becomes "Gold Account Details".
            Title = bandName + " Account Details";
            // The caller's list is stored by reference, not copied, so later changes the caller
            // makes to it appear here.
            Dashboard = filteredList;
            // Title and rows are set before the modal is shown, so it opens with the new band's
            // data.
            await BandDetailsModal.ShowAsync();
        }
        public async Task HideModal()
        {
            await BandDetailsModal.HideAsync();
        }
        #endregion - Methods -
    }
}
