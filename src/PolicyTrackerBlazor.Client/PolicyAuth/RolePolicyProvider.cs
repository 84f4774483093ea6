/*
 * Treats every requested policy name as a role name and builds HasRole from it; default and
 * fallback requests both get the authenticated-only policy from AuthPolicies.
 */
using Microsoft.AspNetCore.Authorization;

namespace PolicyTrackerBlazor.Client.PolicyAuth
{
    public class RolePolicyProvider : IAuthorizationPolicyProvider
    {
        public Task<AuthorizationPolicy> GetDefaultPolicyAsync()
        {
            return Task.FromResult(AuthPolicies.DefaultPolicy());
        }

        public Task<AuthorizationPolicy> GetFallbackPolicyAsync()
        {
            return GetDefaultPolicyAsync();
        }

        public Task<AuthorizationPolicy> GetPolicyAsync(string role)
        {
            return Task.FromResult(AuthPolicies.HasRole(role));
        }
    }
}
