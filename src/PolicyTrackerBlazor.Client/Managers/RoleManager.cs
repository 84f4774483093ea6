/*
 * Handles client calls for roles: list the roles for an employee, list every role with its
 * permissions, assign checked roles to an account, change which permissions a role holds, and add
 * a role. GETs read data, POST handles both assignment and creation, and PUT carries the
 * role-permission change as a RolePermissionUpdateModel. Each call creates a
 * ZenvotraComponentApiBase over the shared HttpClient and passes the current user's JWT.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using ZenvotraApi.Shared;
using ZenvotraApi.Shared.Auth;
using ZenvotraComponentLibraryEx.Models;
using ZenvotraComponentLibraryEx.Services.Interfaces;
using ZenvotraTools.StringUtilities;

namespace PolicyTrackerBlazor.Client.Managers
{
    public class RoleManager : ManagerBase
    {
        public RoleManager(HttpClient httpClient, IAuthenticationService userAuth)
        {
            HttpClient = httpClient;
            UserAuth = userAuth;
        }

        //Get all Role Details
        public async Task<List<Role>> GetAllRoles(System.Guid employeeGuid)
        {
            //Build Url string
            QueryStringBuilder b = new QueryStringBuilder("/Role/GetAllRoles");
            b.Add("employeeGuid", employeeGuid);
            ZenvotraComponentApiBase api = new ZenvotraComponentApiBase(HttpClient);
            return await api.GetAsync<List<Role>>(b.ToString(), UserAuth?.CurrentUser?.JwtToken);
        }

        /// <summary>
        /// Unlike GetAllRoles, this call sends no employeeGuid, and its Role list comes from a
        /// separate endpoint.
        /// </summary>
        public async Task<List<Role>> GetAllRolesAndPermissions()
        {
            //Build Url string
            QueryStringBuilder b = new QueryStringBuilder("/Role/GetAllRolesAndPermissions");
            ZenvotraComponentApiBase api = new ZenvotraComponentApiBase(HttpClient);
            return await api.GetAsync<List<Role>>(b.ToString(), UserAuth?.CurrentUser?.JwtToken);
        }

        /// <summary>
        /// Posts the checked roles as the body with accountGuid in the query; an empty list is
        /// forwarded as is.
        /// </summary>
        public async Task<bool> UpdateSelectedRoles(List<Role> checkedRoles, System.Guid accountGuid)
        {
            //Build Url string
            QueryStringBuilder b = new QueryStringBuilder("/Role/UpdateSelectedRoles");
            b.Add("accountGuid", accountGuid);
            ZenvotraComponentApiBase api = new ZenvotraComponentApiBase(HttpClient);
            return await api.PostAsync<bool, List<Role>>(b.ToString(), checkedRoles, UserAuth?.CurrentUser?.JwtToken);
        }

        /// <summary>
        /// The update model is the only input, and the role it names is not checked on the client.
        /// </summary>
        public async Task<bool> UpdateRolePermissions(RolePermissionUpdateModel updateModel)
        {
            //Build Url string
            QueryStringBuilder b = new QueryStringBuilder("/Role/UpdateRolePermissions");
            ZenvotraComponentApiBase api = new ZenvotraComponentApiBase(HttpClient);
            return await api.PutAsync<bool, RolePermissionUpdateModel>(b.ToString(), updateModel, UserAuth?.CurrentUser?.JwtToken);
        }

        /// <summary>
        /// Returns the boolean the POST deserialises to.
        /// </summary>
        public async Task<bool> AddRole(Role role)
        {
            //Build Url string
            QueryStringBuilder b = new QueryStringBuilder("/Role/AddRole");
            ZenvotraComponentApiBase api = new ZenvotraComponentApiBase(HttpClient);
            return await api.PostAsync<bool, Role>(b.ToString(), role, UserAuth?.CurrentUser?.JwtToken);
        }
    }
}
