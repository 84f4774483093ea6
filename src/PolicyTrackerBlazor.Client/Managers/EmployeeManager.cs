/*
 * Wraps the server's Employee endpoints for the Blazor client. Each method builds a request path
 * with a QueryStringBuilder, wraps the injected HttpClient in a new ZenvotraComponentApiBase, and
 * sends the current user's JWT with a GET or PUT. Reading and updating are separate calls, so an
 * editor can fetch one employee by Guid and later send the changed details back under the same
 * Guid.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZenvotraApi.Shared;
using ZenvotraComponentLibraryEx.Models;
using System.Net.Http;
using ZenvotraComponentLibraryEx.Services.Interfaces;
using ZenvotraTools.StringUtilities;

namespace PolicyTrackerBlazor.Client.Managers
{

    public class EmployeeManager : ManagerBase
    {
        /// <summary>
        /// Keeps the injected client and authentication service for all later requests; the token
        /// is read on each call, so a login after construction is still picked up.
        /// </summary>
        public EmployeeManager(HttpClient httpClient, IAuthenticationService userAuth)
        {
            HttpClient = httpClient;
            UserAuth = userAuth;
        }

        public async Task<List<Employee>> GetEmployees()
        {
            //Build Url string
            QueryStringBuilder b = new QueryStringBuilder("/Employee/GetEmployees");
            ZenvotraComponentApiBase api = new ZenvotraComponentApiBase(HttpClient);
            return await api.GetAsync<List<Employee>>(b.ToString(), UserAuth?.CurrentUser?.JwtToken);
        }

        public async Task<Employee> GetEmployeeForAdminEditor(Guid employeeGuid)
        {
            //Build Url string
            QueryStringBuilder b = new QueryStringBuilder("/Employee/GetEmployeeForAdminEditor");
            b.Add("employeeGuid", employeeGuid);
            ZenvotraComponentApiBase api = new ZenvotraComponentApiBase(HttpClient);
            return await api.GetAsync<Employee>(b.ToString(), UserAuth?.CurrentUser?.JwtToken);
        }

        public async Task<bool> UpdateEmployeeDetails(Guid employeeGuid, Employee detailsToUpdate)
        {
            //Build Url string
            QueryStringBuilder b = new QueryStringBuilder("/Employee/UpdateEmployeeDetails");
            b.Add("employeeGuid", employeeGuid);
            ZenvotraComponentApiBase api = new ZenvotraComponentApiBase(HttpClient);
            return await api.PutAsync<bool, Employee>(b.ToString(), detailsToUpdate, UserAuth?.CurrentUser?.JwtToken);
        }
    }
}
