/*
 * Fetches all position records with an authenticated GET, building the path with a
 * QueryStringBuilder that receives no query values.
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

    public class PositionManager : ManagerBase
    {
        public PositionManager(HttpClient httpClient, IAuthenticationService userAuth)
        {
            HttpClient = httpClient;
            UserAuth = userAuth;
        }

        //Get all Position Details
        public async Task<List<Position>> GetPositions()
        {
            //Build Url string
            QueryStringBuilder b = new QueryStringBuilder("/Position/GetPositions");
            ZenvotraComponentApiBase api = new ZenvotraComponentApiBase(HttpClient);
            // The JWT comes from UserAuth at call time and is null, not an exception, when
            // UserAuth or its CurrentUser is null.
            return await api.GetAsync<List<Position>>(b.ToString(), UserAuth?.CurrentUser?.JwtToken);
        }
    }
}
