/*
 * Boots the Blazor WebAssembly client. It creates the host, mounts the root components, fills the
 * service container and then runs until the page closes. All registrations live in AddServices,
 * which takes the collection and the base address as plain arguments and returns the same
 * collection. Main only passes the host's own values through.
 */
using Blazored.Modal;
using BlazorStrap;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using PolicyTrackerBlazor.Client.Helpers;
using PolicyTrackerBlazor.Client.PolicyAuth;
using PolicyTrackerBlazor.Client.PolicyAuth.Handlers;
using PolicyTrackerBlazor.Shared.Services;
using PolicyTrackerBlazor.Shared.Services.Interfaces;
using Radzen;
using ZenvotraComponentLibraryEx.Managers;
using ZenvotraComponentLibraryEx.Services;
using ZenvotraComponentLibraryEx.Services.Interfaces;

namespace PolicyTrackerBlazor.Client
{
    public class Program
    {
        public static async Task Main(string[] args)
        {
            var builder = WebAssemblyHostBuilder.CreateDefault(args);
            builder.RootComponents.Add<App>("#app");
            // HeadOutlet is attached after the existing contents of the head element, so
            // components can add title and meta tags there.
            builder.RootComponents.Add<HeadOutlet>("head::after");

            AddServices(builder.Services, builder.HostEnvironment.BaseAddress);

            await builder.Build().RunAsync();
        }

        /// <summary>
        /// Every service the pages use; the tests register the same through this method.
        /// </summary>
        public static IServiceCollection AddServices(IServiceCollection services, string baseAddress)
        {
            // Relative request paths resolve against the address the app was served from. In
            // WebAssembly a scoped service lives as long as the app, so all pages share this one
            // client.
            services.AddScoped(sp => new HttpClient { BaseAddress = new Uri(baseAddress) });
            services.AddScoped<ILocalStorageService, LocalStorageService>();
            services.AddScoped<IAuthenticationService, AuthenticationService>();
            // Takes the place of the framework's state provider; the cascading state registered
            // next hands what it reports to every component.
            services.AddScoped<AuthenticationStateProvider, PolicyTrackerBlazorAuthenticationStateProvider>();
            services.AddCascadingAuthenticationState();
            services.AddAuthorizationCore();
            // Registered after AddAuthorizationCore, so resolving the interface returns this
            // provider rather than the default one.
            services.AddScoped<IAuthorizationPolicyProvider, RolePolicyProvider>();
            services.AddScoped<IAuthorizationHandler, DefaultAuthHandler>();
            // Both handlers share one interface; the authorization service resolves all of them
            // and runs each against the requirements of a policy.
            services.AddScoped<IAuthorizationHandler, RoleAuthHandler>();
            services.AddManagers(typeof(Program).Assembly);
            services.AddScoped<DocManager>();
            services.AddScoped<ToastService>();
            services.AddBlazorStrap();
            services.AddBlazoredModal();
            services.AddRadzenComponents();
            return services;
        }
    }
}
