/*
 * Fetches the account type list from the API for the signed-in user, building the request path and
 * sending the user's JWT so the shared API client can authorize the call.
 */
using System.Threading.Tasks;
using ZenvotraApi.Shared;
using ZenvotraComponentLibraryEx.Models;
using ZenvotraComponentLibraryEx.Services.Interfaces;
using ZenvotraTools.StringUtilities;

namespace PolicyTrackerBlazor.Client.Managers
{
    public class AccountTypeManager : ManagerBase
    {
        private const string ApiController = "/AccountType/";

        public AccountTypeManager(HttpClient httpClient, IAuthenticationService userAuth)
        {
            HttpClient = httpClient;
            UserAuth = userAuth;
        }

        public async Task<List<AccountType>> GetAccountTypes()
        {
            QueryStringBuilder apiActionQB = new("/AccountType/GetAccountTypes");
            // If no user or auth service is present, the null-conditional chain passes a null
            // token instead of throwing.
            return await new ZenvotraComponentApiBase(HttpClient).GetAsync<List<AccountType>>(apiActionQB.ToString(), UserAuth?.CurrentUser?.JwtToken, null);
        }
    }
}
