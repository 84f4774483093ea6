/*
 * Succeeds AuthenticatedRequirement only when the authentication service's current user has a
 * non-empty account GUID and an unexpired JWT. Every other path returns without calling Succeed,
 * leaving the requirement unmet.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using PolicyTrackerBlazor.Client.PolicyAuth.Requirements;
using ZenvotraComponentLibraryEx.Services.Interfaces;

namespace PolicyTrackerBlazor.Client.PolicyAuth.Handlers
{
    public class DefaultAuthHandler : AuthorizationHandler<AuthenticatedRequirement>
    {
        private readonly IAuthenticationService _authenticationService;
        private NavigationManager _NavManager { get; set; }

        public DefaultAuthHandler(IAuthenticationService currentUserService, NavigationManager navManager)
        {
            _authenticationService = currentUserService;
            _NavManager = navManager;
        }

        protected override async Task HandleRequirementAsync(
            AuthorizationHandlerContext context,
            AuthenticatedRequirement requirement)
        {
            _ = new Uri(_NavManager.Uri);

            // A null service or user collapses to Guid.Empty, so a missing user and an empty GUID
            // are both treated as signed out.
            if ((_authenticationService?.CurrentUser?.AccountGuid ?? Guid.Empty) ==
                Guid.Empty)
            {
                await Task.CompletedTask;

                return;
            }

            // Expiry is inclusive: an expiration equal to the current UTC time already counts as
            // expired and triggers Logout.
            if (_authenticationService?.CurrentUser?.JwtTokenExpiration <=
                DateTime.UtcNow)
            {
                await Task.CompletedTask;

                await _authenticationService.Logout();

                return;
            }

            context.Succeed(requirement);

            await Task.CompletedTask;
        }
    }
}
