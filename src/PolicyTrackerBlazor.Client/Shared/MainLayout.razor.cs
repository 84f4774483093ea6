/*
 * Hosts the layout's error display. ShowError stores a title and message, sets the active flag and
 * forces a re-render, while HideError only clears the flag.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using ZenvotraApi.Shared.ApiClientBase.Interfaces;

namespace PolicyTrackerBlazor.Client.Shared
{
    [Authorize(Roles = "Employee")]
    public partial class MainLayout : LayoutComponentBase, IErrorComponent
    {
        private bool isErrorActive = false;
        private string title;
        private string message;

        [Parameter] public bool AllowAnonymous { get; set; } //do not change

        [Inject] protected NavigationManager NavManager { get; set; } //do not change

        public void ShowError(string title, string message)
        {
            isErrorActive = true;
            this.title = title;
            this.message = message;
            StateHasChanged();
        }

        /// <summary>
        /// No StateHasChanged here, so the error stays on screen until something else triggers a
        /// render.
        /// </summary>
        public void HideError()
        {
            isErrorActive = false;
        }
    }
}
