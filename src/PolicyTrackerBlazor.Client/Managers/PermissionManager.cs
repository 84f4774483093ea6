/*
 * Reads and writes permissions on the server: the full list, the permissions tied to one role id
 * or one account type id, plus add and update. Reads are GETs that carry an id as a query value
 * where filtering is needed. Add uses POST and update uses PUT; both send the Permission as the
 * body with no query values. Every call passes the current user's JWT, read anew on each request.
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

    public class PermissionManager : ManagerBase
    {
        public PermissionManager(HttpClient httpClient, IAuthenticationService userAuth)
        {
            HttpClient = httpClient;
            UserAuth = userAuth;
        }

        //Get All Permission Details
        public async Task<List<Permission>> GetPermissions()
        {
            //Build Url string
            QueryStringBuilder b = new QueryStringBuilder("/Permission/GetPermissions");
            ZenvotraComponentApiBase api = new ZenvotraComponentApiBase(HttpClient);
            return await api.GetAsync<List<Permission>>(b.ToString(), UserAuth?.CurrentUser?.JwtToken);
        }



        /// <summary>
        /// Same request shape as GetPermissions except for the roleId value, so an unknown id is
        /// answered by the server and not checked here.
        /// </summary>
        public async Task<List<Permission>> GetPermissionsByRoleId(int roleId)
        {
            QueryStringBuilder b = new QueryStringBuilder("/Permission/GetPermissionsByRoleId");
            b.Add("roleId", roleId);
            ZenvotraComponentApiBase api = new ZenvotraComponentApiBase(HttpClient);
            return await api.GetAsync<List<Permission>>(b.ToString(), UserAuth?.CurrentUser?.JwtToken);
        }

        public async Task<List<Permission>> GetPermissionsByAccountTypeId(int accountTypeId)
        {
            QueryStringBuilder b = new QueryStringBuilder("/Permission/GetPermissionsByAccountTypeId");
            b.Add("accountTypeId", accountTypeId);
            ZenvotraComponentApiBase api = new ZenvotraComponentApiBase(HttpClient);
            return await api.GetAsync<List<Permission>>(b.ToString(), UserAuth?.CurrentUser?.JwtToken);
        }

        //Add Permission
        public async Task<bool> AddPermission(Permission permission)
        {
            QueryStringBuilder b = new QueryStringBuilder("/Permission/AddPermission");
            ZenvotraComponentApiBase api = new ZenvotraComponentApiBase(HttpClient);
            // Returns the server's boolean reply as is.
            return await api.PostAsync<bool, Permission>(b.ToString(), permission, UserAuth?.CurrentUser?.JwtToken);
        }
        //Update Permission
        public async Task<bool> UpdatePermission(Permission permission)
        {
            // Unlike the feature updates, no id goes in the query; the permission to change is
            // identified only by the body.
            QueryStringBuilder b = new QueryStringBuilder("/Permission/UpdatePermission");
            ZenvotraComponentApiBase api = new ZenvotraComponentApiBase(HttpClient);
            return await api.PutAsync<bool, Permission>(b.ToString(), permission, UserAuth?.CurrentUser?.JwtToken);
        }
    }
}
