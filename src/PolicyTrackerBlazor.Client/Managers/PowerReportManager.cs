/*
 * Loads the power reports available for an employee and saves the subset a caller has checked for
 * an account. The read is a GET keyed by employeeGuid. The save POSTs the whole checked list as
 * the body with accountGuid in the query and returns the server's boolean reply. Both calls carry
 * the current user's JWT.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using ZenvotraApi.Shared.Reports;
using ZenvotraComponentLibraryEx.Models;
using ZenvotraComponentLibraryEx.Services.Interfaces;
using ZenvotraTools.StringUtilities;

namespace PolicyTrackerBlazor.Client.Managers
{

    public class PowerReportManager : ManagerBase
    {
        public PowerReportManager(HttpClient httpClient, IAuthenticationService userAuth)
        {
            HttpClient = httpClient;
            UserAuth = userAuth;
        }

        //Get All Power Reports 
        public async Task<List<PowerReport>> GetAllPowerReports(Guid employeeGuid)
        {
            //Build Url string
            QueryStringBuilder b = new QueryStringBuilder("/PowerReport/GetAllPowerReports");
            b.Add("employeeGuid", employeeGuid);
            ZenvotraComponentApiBase api = new ZenvotraComponentApiBase(HttpClient);
            return await api.GetAsync<List<PowerReport>>(b.ToString(), UserAuth?.CurrentUser?.JwtToken);
        }
        
        //Update Selected Power Reports for given Account
        public async Task<bool> UpdateSelectedPowerReports(List<PowerReport> checkedPowerReports, Guid accountGuid)
        {
            //Build Url string
            QueryStringBuilder b = new QueryStringBuilder("/PowerReport/UpdateSelectedPowerReports");
            b.Add("accountGuid", accountGuid);
            ZenvotraComponentApiBase api = new ZenvotraComponentApiBase(HttpClient);
            return await api.PostAsync<bool, List<PowerReport>>(b.ToString(), checkedPowerReports, UserAuth?.CurrentUser?.JwtToken);
        }

    }
}
