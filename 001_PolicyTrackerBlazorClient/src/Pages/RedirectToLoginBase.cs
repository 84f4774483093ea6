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
            // The path is lowercased so the checks below match whatever the casing.
            var encodedPath = currentUri.PathAndQuery.ToLower();

            if (encodedPath.Contains("returnurl"))
            {
                // don't want a redirect within a redirect
                return encodedPath;
            }

            var encodedUrl = WebUtility.UrlEncode(encodedPath);
            // Login and logout pages never become the return target, so the user does not come
            // back to them after signing in.
            if (encodedUrl.Contains("login") || encodedUrl.Contains("logout"))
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
