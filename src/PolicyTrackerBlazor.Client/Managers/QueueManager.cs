/*
 * Follows the same pattern as the power reports, here for shared queues: a GET keyed by
 * employeeGuid returns the queues, and a POST sends the checked queues for an account keyed by
 * accountGuid. Both requests build the path with a QueryStringBuilder, wrap the injected
 * HttpClient in a new ZenvotraComponentApiBase and attach the current JWT.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using ZenvotraApi.Shared.Task;
using ZenvotraComponentLibraryEx.Models;
using ZenvotraComponentLibraryEx.Services.Interfaces;
using ZenvotraTools.StringUtilities;

namespace PolicyTrackerBlazor.Client.Managers
{

    public class QueueManager : ManagerBase
    {
        public QueueManager(HttpClient httpClient, IAuthenticationService userAuth)
        {
            HttpClient = httpClient;
            UserAuth = userAuth;
        }

        //Get All Queue Details
        public async Task<List<Queue>> GetAllSharedQueues(System.Guid employeeGuid)
        {
            //Build Url string
            QueryStringBuilder b = new QueryStringBuilder("/Queue/GetAllSharedQueues");
            b.Add("employeeGuid", employeeGuid);
            ZenvotraComponentApiBase api = new ZenvotraComponentApiBase(HttpClient);
            return await api.GetAsync<List<Queue>>(b.ToString(), UserAuth?.CurrentUser?.JwtToken);
        }

        //Update a list of the given Queue Models
        public async Task<bool> UpdateSelectedQueues(List<Queue> checkedQueues, System.Guid accountGuid)
        {
            //Build Url string
            QueryStringBuilder b = new QueryStringBuilder("/Queue/UpdateSelectedQueues");
            b.Add("accountGuid", accountGuid);
            ZenvotraComponentApiBase api = new ZenvotraComponentApiBase(HttpClient);
            return await api.PostAsync<bool, List<Queue>>(b.ToString(), checkedQueues, UserAuth?.CurrentUser?.JwtToken);
        }

    }
}
