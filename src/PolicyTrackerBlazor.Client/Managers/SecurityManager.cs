/*
 * Handles account security calls: fetching an account by Guid, setting a new password through an
 * employee endpoint or an admin endpoint, and turning on two-factor authentication. A password
 * change wraps the Guid and new password in a small update model and sends it with a PUT, then
 * copies Success and Message from the reply into a new ResultModel for the caller. Every request
 * sends the current user's JWT, read at call time.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using ZenvotraApi.Shared;
using ZenvotraApi.Shared.Security;
using PolicyTrackerBlazor.Shared.Models;
using ZenvotraComponentLibraryEx.Models;
using ZenvotraComponentLibraryEx.Services.Interfaces;
using ZenvotraTools.StringUtilities;

namespace PolicyTrackerBlazor.Client.Managers
{
    public class SecurityManager : ManagerBase
    {
        public SecurityManager(HttpClient httpClient, IAuthenticationService userAuth)
        {
            HttpClient = httpClient;
            UserAuth = userAuth;
        }

        /// <summary>
        /// Returns the Account the GET deserialises, with accountGuid as the only query value.
        /// </summary>
        public async Task<Account> GetByAccountGuid(Guid accountGuid)
        {
            //Build Url string
            QueryStringBuilder b = new QueryStringBuilder("/Security/GetAccountAsync");
            b.Add("accountGuid", accountGuid);
            ZenvotraComponentApiBase api = new ZenvotraComponentApiBase(HttpClient);
            return await api.GetAsync<Account>(b.ToString(), UserAuth?.CurrentUser?.JwtToken);
        }

        //Method for updating password for given Employee
        public async Task<ResultModel> ChangeEmployeePassword(Guid accountGuid, string newPassword)
        {
            var passwordUpdateModel = new EmployeePasswordUpdate()
            {
                AccountGuid = accountGuid,
                NewPassword = newPassword
            };

            //Build Url string
            QueryStringBuilder b = new QueryStringBuilder("/Security/ChangeEmployeePassword");
            ZenvotraComponentApiBase api = new ZenvotraComponentApiBase(HttpClient);
            ResultModel result =  await api.PutAsync<ResultModel, EmployeePasswordUpdate>(b.ToString(), passwordUpdateModel, UserAuth?.CurrentUser?.JwtToken);
            // Reads result directly, so a null reply from PutAsync throws a NullReferenceException
            // when Success is accessed; only Success and Message are carried into the returned
            // model.
            return new ResultModel() { Success = result.Success, Message = result.Message };
        }

        /// <summary>
        /// Same flow as ChangeEmployeePassword, but it sends an AdminPasswordUpdate to a separate
        /// endpoint.
        /// </summary>
        public async Task<ResultModel> SaveAdminPassword(Guid accountGuid, string newPassword)
        {
            var passwordUpdateModel = new AdminPasswordUpdate()
            {
                AccountGuid = accountGuid,
                NewPassword = newPassword
            };

            //Build Url string
            QueryStringBuilder b = new QueryStringBuilder("/Security/SaveAdminPassword");
            ZenvotraComponentApiBase api = new ZenvotraComponentApiBase(HttpClient);
            ResultModel result = await api.PutAsync<ResultModel, AdminPasswordUpdate>(b.ToString(), passwordUpdateModel, UserAuth?.CurrentUser?.JwtToken);
            return new ResultModel() { Success = result.Success, Message = result.Message };
        }

        //Method for enabling two factor authentication for given Employee
        public async Task<bool> UpdateTwoFactorAuthentication(Guid accountGuid)
        {
            // Only AccountGuid and UseTwoFactorAuthentication are set on this Account, and the
            // flag is always true, so this method can turn the setting on but never off.
            var twoFactorUpdateModel = new Account()
            {
                AccountGuid = accountGuid,
                UseTwoFactorAuthentication = true
            };

            //Build Url string
            QueryStringBuilder b = new QueryStringBuilder("/Security/UpdateTwoFactorAuthentication");
            ZenvotraComponentApiBase api = new ZenvotraComponentApiBase(HttpClient);
            return await api.PutAsync<bool, Account>(b.ToString(), twoFactorUpdateModel, UserAuth?.CurrentUser?.JwtToken);
        }

    }
}
