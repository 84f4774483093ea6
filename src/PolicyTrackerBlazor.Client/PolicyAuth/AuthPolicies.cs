/*
 * Builds the two policy shapes used by RolePolicyProvider. DefaultPolicy needs only
 * AuthenticatedRequirement, while HasRole stacks the framework's authenticated-user check on a
 * RoleRequirement, so both must succeed.
 */
using Microsoft.AspNetCore.Authorization;
using PolicyTrackerBlazor.Client.PolicyAuth.Requirements;

namespace PolicyTrackerBlazor.Client.PolicyAuth
{
    public static class AuthPolicies
    {
        public const string Admin = "Admin";
        public const string Employee = "Employee";


        public static AuthorizationPolicy DefaultPolicy()
        {
            AuthorizationPolicyBuilder policyBuilder = new();

            policyBuilder.AddRequirements(
                new AuthenticatedRequirement());


            return policyBuilder.Build();
        }

    

        public static AuthorizationPolicy HasRole(string role)
        {
            AuthorizationPolicyBuilder policyBuilder = new();

            // An authenticated principal alone is not enough; RoleAuthHandler must also succeed
            // the role requirement.
            policyBuilder
                .RequireAuthenticatedUser()
                .AddRequirements(
                    new RoleRequirement(role));

            return policyBuilder.Build();
        }
    }
}
