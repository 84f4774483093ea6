/*
 * Data-free marker requirement handled by DefaultAuthHandler; ShouldAuthenticate is always true.
 */
using Microsoft.AspNetCore.Authorization;

namespace PolicyTrackerBlazor.Client.PolicyAuth.Requirements
{
    public class AuthenticatedRequirement : IAuthorizationRequirement
    {
        public bool ShouldAuthenticate => true;
    }
}
