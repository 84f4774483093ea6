/*
 * Tests the authorization policies against a user stored in bUnit's mocked localStorage under
 * "userjson". One fixed principal carrying the Employee role is used throughout, so allow or deny
 * depends on the stored user and on the policy asked for. An expired stored user is refused,
 * cleared from UserAuth.CurrentUser and removed from storage. The authentication state provider
 * reads the same stored user, becoming anonymous when none is stored or the token has expired.
 * Otherwise it yields the role and sets the bearer token on the shared HttpClient.
 */
using System.Net.Http.Headers;
using System.Security.Claims;
using Bunit;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using PolicyTrackerBlazor.Shared.Models;
using PolicyTrackerBlazor.Shared.Services.Interfaces;
using ZenvotraApi.Shared.Auth;

namespace PolicyTracker.Tests;

/// <summary>The policies and handlers of PolicyAuth, and the authentication state provider.</summary>
public class AuthRuleTests : PageTest
{
    /// <summary>
    /// The account stored for a valid user; Guid.Empty replaces it in the "empty account" rows.
    /// </summary>
    private static readonly Guid Account = Guid.Parse("aaaaaaaa-0000-0000-0000-000000000002");

    /// <summary>
    /// A negative hoursLeft puts JwtTokenExpiration in the past; for example, -1 means the token
    /// expired an hour ago. The single Employee role claim is what role policies and IsInRole
    /// check.
    /// </summary>
    private static ApplicationUser User(Guid account, double hoursLeft) => new()
    {
        AccountGuid = account,
        JwtToken = "token-1",
        JwtTokenExpiration = DateTime.UtcNow.AddHours(hoursLeft),
        Email = EmployeeEmail,
        Claims = { new ApplicationClaim { Type = ClaimTypes.Role, Value = "Employee" } }
    };

    /// <summary>Keeps the user in localStorage as the sign-in does: a JSON string holding the user JSON.</summary>
    private void Save(ApplicationUser user) =>
        JSInterop.Setup<string>("localStorage.getItem", "userjson")
            .SetResult(System.Text.Json.JsonSerializer.Serialize(JsonConvert.SerializeObject(user)));

    /// <summary>
    /// A null role asks for the default policy, while a role name asks for the policy of that name.
    /// The user column is "valid", "none" (nothing stored), "empty account" or "expired". A policy
    /// is allowed only for a valid stored user, and a named one only when the role matches the
    /// principal's Employee claim.
    /// </summary>
    [Theory]
    [InlineData(null, "valid", true)]
    [InlineData(null, "none", false)]
    [InlineData(null, "empty account", false)]
    [InlineData(null, "expired", false)]
    [InlineData("Employee", "valid", true)]
    [InlineData("Administrator", "valid", false)]
    [InlineData("Employee", "none", false)]
    [InlineData("Employee", "empty account", false)]
    [InlineData("Employee", "expired", false)]
    public async Task A_policy_needs_a_current_account_and_for_a_role_the_role_claim(string role, string user, bool allowed)
    {
        // For "none" nothing is stored, so the policy sees no saved user at all.
        if (user != "none") Save(User(user == "empty account" ? Guid.Empty : Account, user == "expired" ? -1 : 1));
        // Giving the identity the authentication type "jwt" makes it authenticated, so every
        // refusal in this theory comes from the stored user or the role name, never from the
        // principal.
        var principal = new ClaimsPrincipal(new ClaimsIdentity([new Claim(ClaimTypes.Role, "Employee")], "jwt"));
        var authorization = Services.GetRequiredService<IAuthorizationService>();
        var policy = role == null
            ? await Services.GetRequiredService<IAuthorizationPolicyProvider>().GetDefaultPolicyAsync()
            : await Services.GetRequiredService<IAuthorizationPolicyProvider>().GetPolicyAsync(role);

        var result = await authorization.AuthorizeAsync(principal, null, policy);

        // Administrator is refused even for a valid user because the principal carries only the
        // Employee role claim.
        Assert.Equal(allowed, result.Succeeded);
        if (user == "expired")
        {
            // A refused expired user is also cleared from memory and from localStorage, not just
            // denied.
            Assert.Null(UserAuth.CurrentUser);
            JSInterop.VerifyInvoke("localStorage.removeItem");
        }
    }

    [Fact]
    public async Task A_role_policy_refuses_an_anonymous_principal()
    {
        Save(User(Account, 1));
        var authorization = Services.GetRequiredService<IAuthorizationService>();

        // A ClaimsIdentity built without an authentication type reports IsAuthenticated as false,
        // so the Employee policy refuses it even though the role claim matches and the stored user
        // is current.
        var result = await authorization.AuthorizeAsync(new ClaimsPrincipal(new ClaimsIdentity([new Claim(ClaimTypes.Role, "Employee")])), "Employee");

        Assert.False(result.Succeeded);
    }

    [Theory]
    [InlineData(null)]
    [InlineData(-1.0)]
    public async Task Nothing_saved_or_an_expired_user_is_anonymous(double? hoursLeft)
    {
        if (hoursLeft != null) Save(User(Account, hoursLeft.Value));

        var state = await Services.GetRequiredService<AuthenticationStateProvider>().GetAuthenticationStateAsync();

        Assert.False(state.User.Identity.IsAuthenticated);
    }

    [Fact]
    public async Task A_saved_user_is_authenticated_with_its_role_and_token()
    {
        Save(User(Account, 1));

        var state = await Services.GetRequiredService<AuthenticationStateProvider>().GetAuthenticationStateAsync();

        Assert.True(state.User.Identity.IsAuthenticated);
        Assert.True(state.User.IsInRole("Employee"));
        // The provider puts the stored token on the shared HttpClient with the scheme "bearer", so
        // later API calls carry it.
        Assert.Equal(new AuthenticationHeaderValue("bearer", "token-1"), Services.GetRequiredService<HttpClient>().DefaultRequestHeaders.Authorization);
    }

    [Fact]
    public async Task An_object_kept_with_SetJsonItem_reads_back_with_GetJsonItem()
    {
        var storage = Services.GetRequiredService<ILocalStorageService>();

        await storage.SetJsonItem("evaluator", new EvaluatorState { EvaluatorGuid = Account, EvaluatorTypeId = 3 });
        // The value written by setItem is fed back as the result of getItem, so the round trip
        // exercises the real stored format in both directions.
        JSInterop.Setup<string>("localStorage.getItem", "evaluator").SetResult((string)JSInterop.VerifyInvoke("localStorage.setItem").Arguments[1]);
        var read = await storage.GetJsonItem<EvaluatorState>("evaluator");

        // Both fields are compared at once as a tuple.
        Assert.Equal((Account, 3), (read.EvaluatorGuid, read.EvaluatorTypeId));
    }
}
