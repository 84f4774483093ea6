/*
 * Reads feature groups from the server, either the full list or one group by its integer id. Each
 * call builds the path, wraps the shared HttpClient in a new ZenvotraComponentApiBase and sends a
 * GET with the current JWT.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZenvotraApi.Shared;
using ZenvotraComponentLibraryEx.Models;
using System.Net.Http;
using ZenvotraComponentLibraryEx.Services.Interfaces;
using ZenvotraTools.StringUtilities;

namespace PolicyTrackerBlazor.Client.Managers
{

    public class FeatureGroupManager : ManagerBase
    {
        public FeatureGroupManager(HttpClient httpClient, IAuthenticationService userAuth)
        {
            HttpClient = httpClient;
            UserAuth = userAuth;
        }

        //Get all FeatureGroup
        public async Task<List<FeatureGroup>> GetAllFeatureGroup()
        {
            //Build Url string
            QueryStringBuilder b = new QueryStringBuilder("/FeatureGroup/GetFeatureGroups");
            ZenvotraComponentApiBase api = new ZenvotraComponentApiBase(HttpClient);
            // Returns whatever the GET deserialises to; an empty or null list is not checked here.
            return await api.GetAsync<List<FeatureGroup>>(b.ToString(), UserAuth?.CurrentUser?.JwtToken);
        }

        public async Task<FeatureGroup> GetFeatureGroup(int featureGroupId)
        {
            //Build Url string
            QueryStringBuilder b = new QueryStringBuilder("/FeatureGroup/GetFeatureGroup");
            // Only this call adds a query value; the list call sends the bare path.
            b.Add("featureGroupId", featureGroupId);
            ZenvotraComponentApiBase api = new ZenvotraComponentApiBase(HttpClient);
            return await api.GetAsync<FeatureGroup>(b.ToString(), UserAuth?.CurrentUser?.JwtToken);
        }
    }
}
