using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using ZenvotraApi.Shared.ApiClientBase.Interfaces;
using ZenvotraComponentLibraryEx.Services;
using ZenvotraComponentLibraryEx.Services.Interfaces;

namespace PolicyTrackerBlazor.Client.Shared
{
    /// <summary>
    /// Shared base for this app's components. It injects the JS runtime, HTTP, auth and navigation
    /// services.
    /// </summary>
    public class PolicyTrackerBlazorComponentBase : ComponentBase         
    {
        [Inject] protected IJSRuntime JSRuntime { get; set; } //do not change

        [Inject] protected HttpClient HttpClient { get; set; } //do not change

        [Inject] protected IAuthenticationService UserAuth { get; set; } //do not change

        [Inject] protected NavigationManager NavManager { get; set; } //do not change

        /// <summary>
        /// MainLayout cascades itself under the name "ErrorComponent". This stays null for
        /// components rendered outside that layout.
        /// </summary>
        [CascadingParameter(Name = "ErrorComponent")] protected IErrorComponent ErrorComponent { get; set; } //do not change

        [CascadingParameter] public bool DataIsLoading { get; set; } = false;//do not change

        protected override void OnInitialized() //do not change
        {
            base.OnInitialized();
        }

        protected override async Task OnInitializedAsync() //do not change
        {
            await base.OnInitializedAsync();
        }
    }
}
