/*
 * Reads DcatGroup records from the API. One call returns every group, and another returns a single
 * group, looked up by its Guid, for the admin editor. Both build the path with QueryStringBuilder
 * and send it with the signed-in user's JWT.
 */
using System;
using System.Threading.Tasks;
using ZenvotraApi.Shared;
using ZenvotraComponentLibraryEx.Models;
using ZenvotraComponentLibraryEx.Services.Interfaces;
using ZenvotraTools.StringUtilities;

namespace PolicyTrackerBlazor.Client.Managers
{
    public class DcatGroupManager : ManagerBase
    {
        public DcatGroupManager(HttpClient httpClient, IAuthenticationService userAuth)
        {
            HttpClient = httpClient;
            UserAuth = userAuth;
        }

        public async Task<List<DcatGroup>> GetDcatGroups()
        {
            QueryStringBuilder apiActionQB = new("/DcatGroup/GetDcatGroups");
            return await new ZenvotraComponentApiBase(HttpClient).GetAsync<List<DcatGroup>>(apiActionQB.ToString(), UserAuth?.CurrentUser?.JwtToken, null);
        }

        public async Task<DcatGroup> GetDcatGroupForAdminEditor(Guid DcatGroupGuid)
        {
            QueryStringBuilder apiActionQB = new("/DcatGroup/GetDcatGroupForAdminEditor");
            // The query key comes from nameof, so it is the literal text DcatGroupGuid, and
            // renaming the parameter changes the key the server receives.
            apiActionQB.Add(nameof(DcatGroupGuid), DcatGroupGuid);
            return await new ZenvotraComponentApiBase(HttpClient).GetAsync<DcatGroup>(apiActionQB.ToString(), UserAuth?.CurrentUser?.JwtToken, null);
        }
    }
}
