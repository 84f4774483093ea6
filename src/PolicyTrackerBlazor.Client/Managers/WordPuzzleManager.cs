/*
 * Client-side wrapper for the word puzzle endpoints under "/WordPuzzle". It can fetch every
 * puzzle, fetch the latest one, or send a puzzle back to the server. Each call builds a fixed path
 * with no query parameters and runs it through a new ZenvotraComponentApiBase on the shared
 * HttpClient. The call carries the current user's JWT, or null when no user is signed in. The save
 * and update calls return the server's bool result.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using ZenvotraApi.Shared.Lookups;
using ZenvotraComponentLibraryEx.Models;
using ZenvotraComponentLibraryEx.Services.Interfaces;
using ZenvotraTools.StringUtilities;

namespace PolicyTrackerBlazor.Client.Managers
{
    public class WordPuzzleManager : ManagerBase
    {
        #region Constructors

        public WordPuzzleManager(HttpClient httpClient, IAuthenticationService userAuth)
        {
            HttpClient = httpClient;
            UserAuth = userAuth;
        }

        #endregion Constructors


        public async Task<List<WordPuzzle>> GetWordPuzzle()
        {
            QueryStringBuilder url = new QueryStringBuilder("/WordPuzzle/GetWordPuzzle");

            return await new ZenvotraComponentApiBase(HttpClient).GetAsync<List<WordPuzzle>>(url.ToString(), UserAuth?.CurrentUser?.JwtToken);
        }


        /// <summary>
        /// This returns a single WordPuzzle and not a list; which puzzle counts as latest is
        /// decided by the server.
        /// </summary>
        public async Task<WordPuzzle> GetLatestWordPuzzle()
        {
            QueryStringBuilder url = new QueryStringBuilder("/WordPuzzle/GetLatestWordPuzzle");

            return await new ZenvotraComponentApiBase(HttpClient).GetAsync<WordPuzzle>(url.ToString(), UserAuth?.CurrentUser?.JwtToken);
        }


        public async Task<bool> SavedWordPuzzle(WordPuzzle wordPuzzle)
        {
            QueryStringBuilder url = new QueryStringBuilder("/WordPuzzle/SavedWordPuzzle");

            // Saving also uses PUT with the puzzle as the body, the same shape as
            // UpdateWordPuzzle; only the endpoint path differs.
            return await new ZenvotraComponentApiBase(HttpClient).PutAsync<bool, WordPuzzle>(url.ToString(), wordPuzzle, UserAuth?.CurrentUser?.JwtToken);
        }


        public async Task<bool> UpdateWordPuzzle(WordPuzzle wordPuzzle)
        {
            QueryStringBuilder url = new QueryStringBuilder("/WordPuzzle/UpdateWordPuzzle");

            // The whole puzzle object is sent as the PUT body, and nothing is added to the query
            // string.
            return await new ZenvotraComponentApiBase(HttpClient).PutAsync<bool, WordPuzzle>(url.ToString(), wordPuzzle, UserAuth?.CurrentUser?.JwtToken);
        }
    }
}
