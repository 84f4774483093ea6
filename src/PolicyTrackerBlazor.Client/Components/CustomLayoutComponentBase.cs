/*
 * A layout base whose startup reads the current user's account guid through null-conditional
 * access, so a missing service or user yields Guid.Empty instead of throwing.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using ZenvotraApi.Shared.ApiClientBase.Interfaces;
using ZenvotraComponentLibraryEx.Services.Interfaces;

namespace PolicyTrackerBlazor.Client.Components
{
    public class CustomLayoutComponentBase : LayoutComponentBase
    {
        [Inject] protected IAuthenticationService UserAuth { get; set; }

        /// <summary>
        /// The error component arrives by cascade under the name "ErrorComponent" for derived
        /// layouts to use.
        /// </summary>
        [CascadingParameter(Name = "ErrorComponent")]
        protected IErrorComponent ErrorComponent { get; set; }


        protected override async Task OnInitializedAsync()
        {
            _ = UserAuth?.CurrentUser?.AccountGuid ?? Guid.Empty;
        }
    }
}
