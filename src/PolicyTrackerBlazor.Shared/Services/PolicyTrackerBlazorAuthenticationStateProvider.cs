/*
 * Builds Blazor authentication state from a user record kept in local storage under "userjson".
 * GetAuthenticationStateAsync reads that record and returns an anonymous principal when the token
 * is missing or expired. Otherwise it sets the shared HttpClient's bearer header and returns a
 * principal built from the saved claims. The two Mark methods push a new state to subscribers
 * without reading or writing storage.
 */
using Microsoft.AspNetCore.Components.Authorization;
using Newtonsoft.Json;
using PolicyTrackerBlazor.Shared.Services.Interfaces;
using System.Net.Http.Headers;
using System.Security.Claims;
using ZenvotraApi.Shared.Auth;

namespace PolicyTrackerBlazor.Shared.Services;

public class PolicyTrackerBlazorAuthenticationStateProvider : AuthenticationStateProvider
{
    private readonly HttpClient _httpClient;
    private readonly ILocalStorageService _localStorage;
    private readonly ClaimsPrincipal _anonymous = new ClaimsPrincipal(new ClaimsIdentity());

    public PolicyTrackerBlazorAuthenticationStateProvider(HttpClient httpClient,
        ILocalStorageService localStorage)
    {
        _httpClient = httpClient;
        _localStorage = localStorage;
    }

    public override async Task<AuthenticationState> GetAuthenticationStateAsync()
    {
        // The stored value must be a JSON string whose text is itself the user JSON. GetJsonItem
        // unwraps the outer string, and Newtonsoft then parses the inner text. This read sits
        // outside the try, so a storage or parse failure here is not turned into an anonymous
        // state.
        string savedUserJson = await _localStorage.GetJsonItem<string>("userjson");

        try
        {
            ApplicationUser? applicationUser = !string.IsNullOrWhiteSpace(savedUserJson)
                ? JsonConvert.DeserializeObject<ApplicationUser>(savedUserJson)
                : new();

            // A stored "null" leaves applicationUser null. The property access then throws, and
            // the catch returns the anonymous state.
            if (string.IsNullOrWhiteSpace(applicationUser.JwtToken) || applicationUser.JwtTokenExpiration <= DateTime.UtcNow)
            {
                return new AuthenticationState(_anonymous);
            }

            // From here on, every request sent on this client carries the token.
            _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("bearer", applicationUser.JwtToken);

            // A non-empty authentication type makes IsAuthenticated true. The _anonymous identity
            // has none, so it reads as unauthenticated.
            return new AuthenticationState(new ClaimsPrincipal(new ClaimsIdentity(GetClaimsFromSavedUser(applicationUser), "jwt")));
        }
        catch (Exception)
        {
            return new AuthenticationState(_anonymous);
        }
    }

    public void MarkUserAsAuthenticated(ApplicationUser user)
    {
        // Unlike GetAuthenticationStateAsync, this neither checks the expiration nor sets the
        // request header.
        Task<AuthenticationState> authState = Task.FromResult(new AuthenticationState(new ClaimsPrincipal(new ClaimsIdentity(GetClaimsFromSavedUser(user), "jwt"))));
        NotifyAuthenticationStateChanged(authState);
    }

    public void MarkUserAsLoggedOut()
    {
        Task<AuthenticationState> authState = Task.FromResult(new AuthenticationState(_anonymous));
        NotifyAuthenticationStateChanged(authState);
    }

    private IEnumerable<Claim> GetClaimsFromSavedUser(ApplicationUser user)
    {
        List<Claim> claims = new List<Claim>();

        //Here we are getting the claims from the saved user.
        foreach (ApplicationClaim claim in user.Claims)
        {
            claims.Add(claim.ToClaim());
        }

        // The expiration is formatted with DateTime.ToString, which follows the current culture.
        claims.Add(new Claim(ClaimTypes.Expiration, user.JwtTokenExpiration.ToString()));

        return claims;
    }


}
