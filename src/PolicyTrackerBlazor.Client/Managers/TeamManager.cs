/*
 * Client-side wrapper for the server's team endpoints. Each method builds a relative URL under
 * "/Team", adds the team guid as a query parameter where one applies, and sends the request
 * through a new ZenvotraComponentApiBase built on the shared HttpClient. The request carries the
 * current user's JWT, or null when there is no service or user. Reads use GET, renames use PUT,
 * creation and member additions use POST, and deletions use DELETE. The responses are deserialized
 * into Team, TeamEmployee or bool results.
 */
using System;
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
    public class TeamManager : ManagerBase
    {
        #region Constructors

        /// <summary>
        /// Stores the injected client and authentication service in members inherited from
        /// ManagerBase, and every request method below reads them.
        /// </summary>
        public TeamManager(HttpClient httpClient, IAuthenticationService userAuth)
        {
            HttpClient = httpClient;
            UserAuth = userAuth;
        }

        #endregion Constructors

        public async Task<List<Team>> GetTeams()
        {
            QueryStringBuilder url = new QueryStringBuilder("/Team/GetTeams");

            // A fresh API wrapper is built for each call, and the only state shared between calls
            // is the HttpClient and UserAuth.
            return await new ZenvotraComponentApiBase(HttpClient).GetAsync<List<Team>>(url.ToString(), UserAuth?.CurrentUser?.JwtToken);
        }


        public async Task<Team> GetTeam(Guid teamGuid)
        {
            QueryStringBuilder url = new QueryStringBuilder("/Team/GetTeam");

            // The guid is appended as "teamGuid", so the request becomes "/Team/GetTeam" followed
            // by a query string that holds that value.
            url.Add("teamGuid", teamGuid);

            return await new ZenvotraComponentApiBase(HttpClient).GetAsync<Team>(url.ToString(), UserAuth?.CurrentUser?.JwtToken);
        }


        public async Task<List<TeamEmployee>> GetMembersGuid(Guid teamGuid)
        {
            QueryStringBuilder url = new QueryStringBuilder("/Team/GetMembersGuid");

            url.Add("teamGuid", teamGuid);

            return await new ZenvotraComponentApiBase(HttpClient).GetAsync<List<TeamEmployee>>(url.ToString(), UserAuth?.CurrentUser?.JwtToken);
        }
        
        public async Task<bool> UpdateTeamName(Guid teamGuid, Team detailsToUpdate)
        {
            QueryStringBuilder url = new QueryStringBuilder("/Team/UpdateTeamName");

            url.Add("teamGuid", teamGuid);

            // The guid travels in the query string, while the Team object goes as the PUT body.
            return await new ZenvotraComponentApiBase(HttpClient).PutAsync<bool, Team>(url.ToString(), detailsToUpdate, UserAuth?.CurrentUser?.JwtToken);
        }


        public async Task<bool> AddTeam(Guid teamGuid, Team detailsToAdd)
        {
            // Only detailsToAdd is sent, as the POST body, to a fixed path with no query string.
            return await new ZenvotraComponentApiBase(HttpClient).PostAsync<bool, Team>("/Team/AddTeam", detailsToAdd, UserAuth?.CurrentUser?.JwtToken);
        }


        public async Task<bool> DeleteTeam(Guid teamGuid, List<TeamEmployee> members)
        {
            QueryStringBuilder url = new QueryStringBuilder("/Team/DeleteTeam");

            url.Add("teamGuid", teamGuid);
            // DeleteAsync takes no body here, so the member list goes as a JSON string in the
            // query parameter "teams"; a long list makes the URL long.
            url.Add("teams", JsonSerializer.Serialize(members));

            return await new ZenvotraComponentApiBase(HttpClient).DeleteAsync<bool>(url.ToString(), UserAuth?.CurrentUser?.JwtToken);
        }


        public async Task<bool> AddMembers(Guid teamGuid, List<TeamEmployee> members)
        {
            QueryStringBuilder url = new QueryStringBuilder("/Team/AddMembers");

            url.Add("teamGuid", teamGuid);

            // Unlike the delete calls, the members go in the POST body rather than the query
            // string.
            return await new ZenvotraComponentApiBase(HttpClient).PostAsync<bool, List<TeamEmployee>>(url.ToString(), members, UserAuth?.CurrentUser?.JwtToken);
        }


        public async Task<bool> DeleteMembers(Guid teamGuid, List<TeamEmployee> members)
        {
            QueryStringBuilder url = new QueryStringBuilder("/Team/DeleteMembers");

            url.Add("teamGuid", teamGuid);
            // This follows the same pattern as DeleteTeam: the team guid and the JSON-serialized
            // members both go in the query string under "teamGuid" and "teams".
            url.Add("teams", JsonSerializer.Serialize(members));

            return await new ZenvotraComponentApiBase(HttpClient).DeleteAsync<bool>(url.ToString(), UserAuth?.CurrentUser?.JwtToken);
        }
    }
}
