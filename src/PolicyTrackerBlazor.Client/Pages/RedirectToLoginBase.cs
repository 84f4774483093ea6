using Microsoft.AspNetCore.Components;
using PolicyTrackerBlazor.Client.Shared;
using System.Net;
using ZenvotraTools.StringUtilities;

namespace PolicyTrackerBlazor.Client.Pages
{
    public class RedirectToLoginBase : PolicyTrackerBlazorComponentBase
    {
        protected override async Task OnInitializedAsync()
        {
            NavManager.NavigateTo(GetLoginUrl());
            await base.OnInitializedAsync();
        }

        /// <summary>
        /// Builds the login address so the user comes back to this page after signing in.
        /// </summary>
        private string GetLoginUrl()
        {
            var currentUri = new Uri(NavManager.Uri);
            // The checks below ignore case, so the return address keeps its own casing.
            var encodedPath = currentUri.PathAndQuery;

            if (encodedPath.Contains("returnurl", StringComparison.OrdinalIgnoreCase))
            {
                // don't want a redirect within a redirect: the login page takes the return address
                // that this one carries
                return $"login{currentUri.Query}";
            }

            var encodedUrl = WebUtility.UrlEncode(encodedPath);
            // Login and logout pages never become the return target, so the user does not come
            // back to them after signing in.
            if (encodedUrl.Contains("login", StringComparison.OrdinalIgnoreCase) || encodedUrl.Contains("logout", StringComparison.OrdinalIgnoreCase))
            {
                return "login";
            }
            else
            {
                return $"login?returnUrl={encodedUrl}";
            }
        }
    }
}
