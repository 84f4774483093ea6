/*
 * Fetches the server's error log entries for one date with a GET, passing the DateTimeOffset as a
 * query value along with the signed-in user's JWT.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using ZenvotraApi.Shared.Logging;
using ZenvotraComponentLibraryEx.Models;
using ZenvotraComponentLibraryEx.Services.Interfaces;
using ZenvotraTools.StringUtilities;

namespace PolicyTrackerBlazor.Client.Managers
{

    public class ErrorLogManager : ManagerBase
    {
        public ErrorLogManager(HttpClient httpClient, IAuthenticationService userAuth)
        {
            HttpClient = httpClient;
            UserAuth = userAuth;
        }

        public async Task<List<ErrorLog>> GetErrorLogs(DateTimeOffset errorLogDate)
        {
            //Build Url string
            QueryStringBuilder b = new QueryStringBuilder("/Error/GetErrorLog");
            b.Add("errorLogDate", errorLogDate);
            ZenvotraComponentApiBase api = new ZenvotraComponentApiBase(HttpClient);
            // When UserAuth or its CurrentUser is null, the null-conditional chain yields a null
            // token instead of throwing.
            return await api.GetAsync<List<ErrorLog>>(b.ToString(), UserAuth?.CurrentUser?.JwtToken);
        }
    }
}
