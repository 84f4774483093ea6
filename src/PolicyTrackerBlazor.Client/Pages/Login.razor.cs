/*
 * Runs the login form. An edit context and a validation message store are built over the login
 * model when the page initialises. On submit the credentials go to UserAuth.Login. After a
 * successful login the page navigates to a local returnUrl or to the root with a full reload. A
 * rejected pair puts a message on the email field, and an exception shows its message in the error
 * field.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using PolicyTrackerBlazor.Client.Helpers;
using PolicyTrackerBlazor.Client.Managers;
using PolicyTrackerBlazor.Client.Shared;
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using ZenvotraApi.Shared.Auth;
using ZenvotraComponentLibraryEx.Components;
using ZenvotraComponentLibraryEx.Helpers;

namespace PolicyTrackerBlazor.Client.Pages
{
    public class LoginBase : PolicyTrackerBlazorComponentBase, IDisposable
    {
  
        public LoginModel LoginModel { get; set; } = new LoginModel();

        public EditContext EditContext { get; set; }

        public ValidationMessageStore ValidationMessages { get; set; }

        public bool loading { get; set; }

        public string error { get; set; } = "";

        protected override async Task OnInitializedAsync()
        {
            // Initialize the edit context for the login model
            EditContext = new EditContext(LoginModel);
            ValidationMessages = new ValidationMessageStore(EditContext);

            await base.OnInitializedAsync();
        }
        public void Dispose()
        {
        }

        protected void CheckChanged(ChangeEventArgs args)
        {
            // A non-blank value hides the shown error as soon as the user types again; the error
            // component may be absent, so it is checked first.
            if (!string.IsNullOrWhiteSpace(args.Value.ToString()) && ErrorComponent != null)
            {
                ErrorComponent.HideError();
            }
        }

        private bool IsLocalUrl(string url)
        {
            var baseUri = NavManager.BaseUri;
            // The url is resolved against the base address. A relative path such as "Policies"
            // lands under the base and passes. An absolute URI to another host keeps its own host
            // and fails the prefix check below.
            if (!Uri.TryCreate(new Uri(baseUri), url, out var target))
            {
                return false;
            }
            return target.AbsoluteUri.StartsWith(baseUri, StringComparison.OrdinalIgnoreCase);
        }

        public void RedirectToPasswordReset()
        {
            NavManager.NavigateTo("PasswordResetByEmail");
        }

        public void RedirectToCreateAccount()
        {
            NavManager.NavigateTo("CreateAccount");
        }

        public async Task HandleSubmit()
        {
            loading = true;
            try
            {
                // Messages from the previous attempt are cleared first, so an old "not valid" line
                // does not stay after a retry.
                ValidationMessages.Clear();
                // First attempt to login
                await UserAuth.Login(HttpClient, LoginModel.Email, LoginModel.PasswordHash, LoginModel.RememberMe, 1, ZenvotraComponentLibraryEx.Helpers.WebsiteEnum.PolicyTracker, ErrorComponent);

                // If the UserAuth user exists, then the login succeeded
                if (UserAuth.CurrentUser != null && UserAuth.CurrentUser.Email != null)
                {
                    // Attempt to return to the originally requested URL if there is a "returnUrl" parameter
                    NavManager.TryGetQueryString<string>("returnUrl", out var returnUrl);
                    // A returnUrl is used only when it resolves under this site's base address;
                    // otherwise the user goes to the root.
                    if (returnUrl != null && IsLocalUrl(returnUrl))
                    {
                        // The true argument forces a full page load, so the app starts again with
                        // the new signed-in state.
                        NavManager.NavigateTo(returnUrl, true);
                    }
                    else
                    {
                        // Otherwise go to the root URL
                        NavManager.NavigateTo("/", true);
                    }
                }
                else
                {
                    // Otherwise, show the "Login Failed" error and tell them to try again
                    ValidationMessages.Add(() => LoginModel.Email, "Password/email pair not valid.");
                    loading = false;
                }

                // Enable the validation messages to display
                EditContext.Validate();
            }
            catch (Exception e)
            {
                // Success navigates away; a rejected pair resets loading above.
                error = e.Message;
                // Loading is cleared and the page redrawn so the form can be used again after the
                // exception.
                loading = false;
                StateHasChanged();
            }
        }
    }
}
