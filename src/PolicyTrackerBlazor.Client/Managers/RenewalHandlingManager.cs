/*
 * Fetches all employee renewal-handling records with one authenticated GET to a fixed path,
 * returning the list exactly as the API wrapper deserialises it.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using ZenvotraApi.Shared;
using ZenvotraComponentLibraryEx.Models;
using ZenvotraComponentLibraryEx.Services.Interfaces;
using ZenvotraTools.StringUtilities;

namespace PolicyTrackerBlazor.Client.Managers
{

    public class RenewalHandlingManager : ManagerBase
    {
        public RenewalHandlingManager(HttpClient httpClient, IAuthenticationService userAuth)
        {
            HttpClient = httpClient;
            UserAuth = userAuth;
        }

        //Get all RenewalHandling Details
        public async Task<List<EmployeeRenewalHandling>> GetRenewalHandlings()
        {
            //Build Url string
            QueryStringBuilder b = new QueryStringBuilder("/RenewalHandling/GetRenewalHandlings");
            ZenvotraComponentApiBase api = new ZenvotraComponentApiBase(HttpClient);
            // A null UserAuth or CurrentUser gives a null token through the null-conditional chain
            // instead of throwing here.
            return await api.GetAsync<List<EmployeeRenewalHandling>>(b.ToString(), UserAuth?.CurrentUser?.JwtToken);
        }
    }
}
