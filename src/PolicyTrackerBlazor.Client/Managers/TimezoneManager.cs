/*
 * Fetches the full timezone list from the server's "/Timezone/GetTimezones" endpoint,
 * authenticating with the current user's JWT, which is null if there is no user.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using ZenvotraApi.Shared;
using ZenvotraComponentLibraryEx.Models;
using ZenvotraComponentLibraryEx.Services.Interfaces;
using ZenvotraTools.StringUtilities;

namespace PolicyTrackerBlazor.Client.Managers
{
    public class TimezoneManager : ManagerBase
    {
        #region Constructors

        /// <summary>
        /// The constructor stores the client and authentication service in members that ManagerBase
        /// provides.
        /// </summary>
        public TimezoneManager(HttpClient httpClient, IAuthenticationService userAuth)
        {
            HttpClient = httpClient;
            UserAuth = userAuth;
        }

        #endregion Constructors


        public async Task<List<Timezone>> GetTimezone()
        {
            QueryStringBuilder url = new QueryStringBuilder("/Timezone/GetTimezones");

            return await new ZenvotraComponentApiBase(HttpClient).GetAsync<List<Timezone>>(url.ToString(), UserAuth?.CurrentUser?.JwtToken);
        }
    }
}
