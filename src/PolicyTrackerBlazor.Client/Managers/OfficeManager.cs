/*
 * Fetches the list of offices with one authenticated GET; the builder holds only the path, since
 * no query values are added.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Net.Http;
using ZenvotraApi.Shared;
using ZenvotraComponentLibraryEx.Models;
using ZenvotraComponentLibraryEx.Services.Interfaces;
using ZenvotraTools.StringUtilities;

namespace PolicyTrackerBlazor.Client.Managers
{

    public class OfficeManager : ManagerBase
    {
        public OfficeManager(HttpClient httpClient, IAuthenticationService userAuth)
        {
            HttpClient = httpClient;
            UserAuth = userAuth;
        }

        //Get All Office details
        public async Task<List<Office>> GetOffices()
        {
            //Build Url string
            QueryStringBuilder b = new QueryStringBuilder("/Office/GetOffices");
            ZenvotraComponentApiBase api = new ZenvotraComponentApiBase(HttpClient);
            // A missing authentication service or user yields a null token through the
            // null-conditional chain rather than an exception.
            return await api.GetAsync<List<Office>>(b.ToString(), UserAuth?.CurrentUser?.JwtToken);
        }
    }
}
