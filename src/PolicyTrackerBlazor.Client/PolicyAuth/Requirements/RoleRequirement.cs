/*
 * Carries the role name that RoleAuthHandler compares exactly against the user's role claims.
 */
using Microsoft.AspNetCore.Authorization;

namespace PolicyTrackerBlazor.Client.PolicyAuth.Requirements
{
    public class RoleRequirement : IAuthorizationRequirement
    {
        public string Role { get; }

        public RoleRequirement(string role)
        {
            Role = role;
        }
    }
}
