// Stand-in for the maker's ZenvotraComponentLibraryEx models, managers and helpers (not served by any
// registry): the members the client's managers, sign-in page and Pulse details call.
using PolicyTrackerBlazor.Shared.Models;
using ZenvotraApi.Shared;
using ZenvotraComponentLibraryEx.Models;
using ZenvotraComponentLibraryEx.Services.Interfaces;

namespace ZenvotraComponentLibraryEx.Models
{
    /// <summary>The API client of the component library: the same client as PolicyTrackerBlazorApiBase.</summary>
    public class ZenvotraComponentApiBase : PolicyTrackerBlazorApiBase
    {
        public ZenvotraComponentApiBase(HttpClient httpClient) : base(httpClient)
        {
        }
    }

    public abstract class ManagerBase
    {
        public HttpClient HttpClient { get; set; }
        public IAuthenticationService UserAuth { get; set; }
    }
}

namespace ZenvotraComponentLibraryEx.Managers
{
    /// <summary>Warms up the library's own managers before the client scans its assembly; it has none to set up.</summary>
    public class DummyManager
    {
        public bool InitializeManagers() => true;
    }

    /// <summary>Uploads a document's bytes to the API and returns it as stored, with its path.</summary>
    public class DocManager : ManagerBase
    {
        public DocManager(HttpClient httpClient, IAuthenticationService userAuth)
        {
            HttpClient = httpClient;
            UserAuth = userAuth;
        }

        public async Task<DocModel> UploadDoc(DocModel doc)
        {
            return await new ZenvotraComponentApiBase(HttpClient).PostAsync<DocModel, DocModel>("/Doc/UploadDoc", doc, UserAuth?.CurrentUser?.JwtToken);
        }
    }
}

namespace ZenvotraComponentLibraryEx.Helpers
{
    public enum WebsiteEnum
    {
        PolicyTracker = 1
    }

    public class LoginModel
    {
        public string Email { get; set; }
        public string PasswordHash { get; set; }
        public bool RememberMe { get; set; }
    }
}
