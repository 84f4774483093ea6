// Stand-in for the maker's ZenvotraComponentLibraryEx services (not served by any registry): the
// sign-in service the pages, managers and authorization handlers read the user from, and the toast service.
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using Newtonsoft.Json;
using PolicyTrackerBlazor.Shared.Services.Interfaces;
using ZenvotraApi.Shared.ApiClientBase.Interfaces;
using ZenvotraApi.Shared.Auth;
using ZenvotraComponentLibraryEx.Helpers;
using ZenvotraComponentLibraryEx.Models;

namespace ZenvotraComponentLibraryEx.Services.Interfaces
{
    public interface IAuthenticationService
    {
        ApplicationUser CurrentUser { get; }

        Task Login(HttpClient httpClient, string email, string passwordHash, bool rememberMe, int applicationId, WebsiteEnum website, IErrorComponent errorComponent);

        Task Logout();
    }
}

namespace ZenvotraComponentLibraryEx.Services
{
    using ZenvotraComponentLibraryEx.Services.Interfaces;

    /// <summary>
    /// Signs in against the API's Authentication controller and keeps the user, also in localStorage
    /// under "userjson" (a JSON string holding the user JSON), from where a reloaded app restores it.
    /// </summary>
    public class AuthenticationService : IAuthenticationService
    {
        private const string UserKey = "userjson";
        private readonly ILocalStorageService _localStorage;
        private readonly NavigationManager _navigationManager;

        public AuthenticationService(IJSRuntime jsRuntime, ILocalStorageService localStorage, NavigationManager navigationManager)
        {
            _localStorage = localStorage;
            _navigationManager = navigationManager;
            // The pages read CurrentUser on their first render without waiting, so the saved user is
            // read synchronously where the runtime allows it (WebAssembly does).
            if (jsRuntime is IJSInProcessRuntime inProcess)
            {
                string saved = inProcess.Invoke<string>("localStorage.getItem", UserKey);
                if (!string.IsNullOrWhiteSpace(saved))
                {
                    CurrentUser = JsonConvert.DeserializeObject<ApplicationUser>(JsonConvert.DeserializeObject<string>(saved));
                }
            }
        }

        public ApplicationUser CurrentUser { get; private set; }

        public async Task Login(HttpClient httpClient, string email, string passwordHash, bool rememberMe, int applicationId, WebsiteEnum website, IErrorComponent errorComponent)
        {
            var request = new { Email = email, PasswordHash = passwordHash, RememberMe = rememberMe, ApplicationId = applicationId, Website = website };
            ApplicationUser user = await new ZenvotraComponentApiBase(httpClient).PostAsync<ApplicationUser, object>("/Authentication/Login", request);
            if (user?.Email == null)
            {
                CurrentUser = null;
                errorComponent?.ShowError("Sign-in failed", "Password/email pair not valid.");
                return;
            }

            CurrentUser = user;
            await _localStorage.SetJsonItem(UserKey, JsonConvert.SerializeObject(user));
        }

        public async Task Logout()
        {
            CurrentUser = null;
            await _localStorage.RemoveJsonItem(UserKey);
            _navigationManager.NavigateTo("login", true);
        }
    }

    public enum ToastLevelEnum
    {
        Info,
        Success,
        Warning,
        Error
    }

    public class ToastMessage
    {
        public string Message { get; init; }
        public ToastLevelEnum Level { get; init; }
    }

    /// <summary>Queues toasts for the &lt;Toast /&gt; component, which removes each after its time.</summary>
    public class ToastService
    {
        public List<ToastMessage> Toasts { get; } = new();

        public event Action OnChange;

        public void ShowToast(string message, ToastLevelEnum level, int milliseconds = 5000)
        {
            var toast = new ToastMessage { Message = message, Level = level };
            Toasts.Add(toast);
            OnChange?.Invoke();
            _ = RemoveLater(toast, milliseconds);
        }

        private async Task RemoveLater(ToastMessage toast, int milliseconds)
        {
            await Task.Delay(milliseconds);
            Toasts.Remove(toast);
            OnChange?.Invoke();
        }
    }
}
