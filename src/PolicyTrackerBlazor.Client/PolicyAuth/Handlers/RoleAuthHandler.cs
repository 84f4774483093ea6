/*
 * Applies the same signed-in and unexpired-token checks as DefaultAuthHandler, then succeeds
 * RoleRequirement only if the context's principal carries a matching role claim.
 */
using Microsoft.AspNetCore.Authorization;
using PolicyTrackerBlazor.Client.PolicyAuth.Requirements;
using System.Security.Claims;
using ZenvotraApi.Shared.Auth;
using ZenvotraComponentLibraryEx.Services.Interfaces;

namespace PolicyTrackerBlazor.Client.PolicyAuth.Handlers
{
    public class RoleAuthHandler : AuthorizationHandler<RoleRequirement>
    {
        private readonly IAuthenticationService _authenticationService;

        public RoleAuthHandler(IAuthenticationService authenticationService)
        {
            _authenticationService = authenticationService;
        }

        protected override async Task HandleRequirementAsync(
            AuthorizationHandlerContext context,
            RoleRequirement requirement)
        {
            if (_authenticationService.CurrentUser == null)
            {
                await Task.CompletedTask;

                return;
            }


            if ((_authenticationService?.CurrentUser?.AccountGuid ?? Guid.Empty) ==
                Guid.Empty)
            {
                await Task.CompletedTask;

                return;
            }

            // An expired token logs the user out and fails the requirement before any claim is
            // inspected.
            if (_authenticationService?.CurrentUser?.JwtTokenExpiration <=
                DateTime.UtcNow)
            {
                await Task.CompletedTask;

                await _authenticationService.Logout();

                return;
            }
            

            // Roles are read from context.User claims, not from the service's CurrentUser, and
            // compared with case-sensitive equality, so "admin" does not satisfy a requirement for
            // "Admin".
            if (context.User.HasClaim(claim => claim.Type == ClaimTypes.Role && claim.Value == requirement.Role))
            {
                context.Succeed(requirement);
            }

            await Task.CompletedTask;
        }
    }
}
