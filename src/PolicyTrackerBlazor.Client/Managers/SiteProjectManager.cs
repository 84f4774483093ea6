/*
 * Reads site projects from the server, either the whole list or one project by integer id. Each
 * read is an authenticated GET built from a QueryStringBuilder and a new ZenvotraComponentApiBase
 * over the injected HttpClient.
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

    public class SiteProjectManager : ManagerBase
    {
        public SiteProjectManager(HttpClient httpClient, IAuthenticationService userAuth)
        {
            HttpClient = httpClient;
            UserAuth = userAuth;
        }

        // Get All SiteProject details
        public async Task<List<SiteProject>> GetSiteProjects()
        {
            //Build Url string
            QueryStringBuilder b = new QueryStringBuilder("/SiteProject/GetSiteProjects");
            ZenvotraComponentApiBase api = new ZenvotraComponentApiBase(HttpClient);
            return await api.GetAsync<List<SiteProject>>(b.ToString(), UserAuth?.CurrentUser?.JwtToken);
        }

        public async Task<SiteProject> GetSiteProject(int SiteProjectId)
        {
            //Build Url string
            QueryStringBuilder b = new QueryStringBuilder("/SiteProject/GetSiteProject");
            // This key is spelled SiteProjectId with a capital S, unlike the camel-case keys in
            // the other managers, and is sent exactly that way.
            b.Add("SiteProjectId", SiteProjectId);
            ZenvotraComponentApiBase api = new ZenvotraComponentApiBase(HttpClient);
            return await api.GetAsync<SiteProject>(b.ToString(), UserAuth?.CurrentUser?.JwtToken);
        }
    }
}
