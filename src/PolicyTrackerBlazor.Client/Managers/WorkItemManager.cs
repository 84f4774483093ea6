/*
 * Client-side wrapper for the work item endpoints. It fetches release notes, deletes a single work
 * item by guid, and posts a set of work item guids to be sent as release notes. Each call goes
 * through a new ZenvotraComponentApiBase on the injected HttpClient, passing the current user's
 * JWT or null.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using ZenvotraApi.Shared.Tfs;
using ZenvotraComponentLibraryEx.Models;
using ZenvotraComponentLibraryEx.Services.Interfaces;
using ZenvotraTools.StringUtilities;

namespace PolicyTrackerBlazor.Client.Managers
{
    public class WorkItemManager : ManagerBase
    {
        #region Constructors

        /// <summary>
        /// The parameter name differs from the other managers, but it is stored in the same
        /// inherited UserAuth member.
        /// </summary>
        public WorkItemManager(HttpClient httpClient, IAuthenticationService authenticationService)
        {
            HttpClient = httpClient;
            UserAuth = authenticationService;
        }

        #endregion Constructors


        public async Task<ReleaseNotes> GetReleaseNotes()
        {
            QueryStringBuilder url = new QueryStringBuilder("/WorkItem/GetReleaseNotes");

            return await new ZenvotraComponentApiBase(HttpClient).GetAsync<ReleaseNotes>(url.ToString(), UserAuth?.CurrentUser?.JwtToken);
        }


        public async Task<bool> DeleteWorkItem(Guid id)
        {
            // The id is written directly into the path string instead of going through
            // QueryStringBuilder.Add, so the base URL given to the builder already contains
            // "?id=".
            QueryStringBuilder url = new QueryStringBuilder($"/WorkItem/DeleteWorkItem?id={id}");

            return await new ZenvotraComponentApiBase(HttpClient).DeleteAsync<bool>(url.ToString(), UserAuth?.CurrentUser?.JwtToken);
        }


        public async Task<bool> SendReleaseNotes(IEnumerable<Guid> workItemGuids)
        {
            QueryStringBuilder url = new QueryStringBuilder("/WorkItem/SendReleaseNotes");

            // The guid sequence is the POST body; an empty sequence is still sent as an empty
            // collection.
            return await new ZenvotraComponentApiBase(HttpClient).PostAsync<bool, IEnumerable<Guid>>(url.ToString(), workItemGuids, UserAuth?.CurrentUser?.JwtToken);
        }
    }
}
