using Bunit;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using PolicyTracker.Service;
using ZenvotraComponentLibraryEx.Helpers;
using ZenvotraComponentLibraryEx.Services.Interfaces;

// Each test starts its own server in memory; run one at a time so that page timings stay steady.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PolicyTracker.Tests;

/// <summary>
/// Renders the client's pages with the services registered as Program.cs registers them, over the
/// stand-in API server in memory.
/// </summary>
public abstract class PageTest : BunitContext
{
    public const string AdminEmail = "admin@policytracker.test";
    public const string AdminPassword = "Admin#2026";
    public const string EmployeeEmail = "employee@policytracker.test";
    public const string EmployeePassword = "Employee#2026";

    protected readonly WebApplicationFactory<Program> Server = new();

    static PageTest()
    {
        DefaultWaitTimeout = TimeSpan.FromSeconds(30);
    }

    protected PageTest()
    {
        JSInterop.Mode = JSRuntimeMode.Loose;
        // bunit's placeholder would keep AddAuthorizationCore (a TryAdd) from registering the real service.
        Services.RemoveAll<IAuthorizationService>();
        PolicyTrackerBlazor.Client.Program.AddServices(Services, "http://localhost/");
        Services.AddScoped(_ => Server.CreateClient());
    }

    protected Store Store => Server.Services.GetRequiredService<Store>();

    protected IAuthenticationService UserAuth => Services.GetRequiredService<IAuthenticationService>();

    protected async Task SignIn(string email = AdminEmail, string password = AdminPassword)
    {
        await UserAuth.Login(Services.GetRequiredService<HttpClient>(), email, password, false, 1, WebsiteEnum.PolicyTracker, null);
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        Server.Dispose();
    }
}
