/*
 * Gives client-side access to feature records: list all, fetch one by id, add one, or update its
 * details, live date, sunset date or retired flag. Each update sends the whole Feature object with
 * a PUT to its own endpoint and carries the id separately as featureId, so the body and the id are
 * not checked against each other here. Adding uses a POST to a fixed path without a
 * QueryStringBuilder. All calls attach the current user's JWT, read fresh on every request.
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

    public class FeatureManager : ManagerBase
    {
        public FeatureManager(HttpClient httpClient, IAuthenticationService userAuth)
        {
            HttpClient = httpClient;
            UserAuth = userAuth;
        }


        //Get All Feature Details
        public async Task<List<Feature>> GetFeatures()
        {
            //Build Url string
            QueryStringBuilder b = new QueryStringBuilder("/Feature/GetFeatures");
            ZenvotraComponentApiBase api = new ZenvotraComponentApiBase(HttpClient);
            return await api.GetAsync<List<Feature>>(b.ToString(), UserAuth?.CurrentUser?.JwtToken);
        }

        // Get Feature Details
        public async Task<Feature> GetFeature(int featureId)
        {
            //Build Url string
            QueryStringBuilder b = new QueryStringBuilder("/Feature/GetFeature");
            b.Add("featureId", featureId);
            ZenvotraComponentApiBase api = new ZenvotraComponentApiBase(HttpClient);
            return await api.GetAsync<Feature>(b.ToString(), UserAuth?.CurrentUser?.JwtToken);
        }

        /// <summary>
        /// The boolean result is the server's reply as deserialised, returned unchanged.
        /// </summary>
        public async Task<bool> UpdateFeatureDetails(int featureId, Feature detailsToUpdate)
        {
            //Build Url string
            QueryStringBuilder b = new QueryStringBuilder("/Feature/UpdateFeature");
            b.Add("featureId", featureId);

            ZenvotraComponentApiBase api = new ZenvotraComponentApiBase(HttpClient);
            return await api.PutAsync<bool, Feature>(b.ToString(), detailsToUpdate, UserAuth?.CurrentUser?.JwtToken);
        }

        /// <summary>
        /// No query values are needed, so the literal path goes straight to PostAsync; the new
        /// feature's details travel only in the body.
        /// </summary>
        public async Task<bool> AddFeature(Feature detailsToAdd)
        {
            ZenvotraComponentApiBase api = new ZenvotraComponentApiBase(HttpClient);
            return await api.PostAsync<bool, Feature>("/Feature/AddFeatureDetail", detailsToAdd, UserAuth?.CurrentUser?.JwtToken);
        }


        /// <summary>
        /// The three narrower updates (live date, sunset date, retired flag) have this same shape
        /// and differ only in endpoint path; each sends the whole Feature, so picking out the
        /// relevant field is left to the endpoint.
        /// </summary>
        public async Task<bool> UpdateFeatureLiveDate(int featureId, Feature detailsToUpdate)
        {
            //Build Url string
            QueryStringBuilder b = new QueryStringBuilder("/Feature/UpdateFeatureLiveDate");
            b.Add("featureId", featureId);
            ZenvotraComponentApiBase api = new ZenvotraComponentApiBase(HttpClient);
            return await api.PutAsync<bool, Feature>(b.ToString(), detailsToUpdate, UserAuth?.CurrentUser?.JwtToken);
        }

        public async Task<bool> UpdateFeatureSunsetDate(int featureId, Feature detailsToUpdate)
        {
            //Build Url string
            QueryStringBuilder b = new QueryStringBuilder("/Feature/UpdateFeatureSunsetDate");
            b.Add("featureId", featureId);
            ZenvotraComponentApiBase api = new ZenvotraComponentApiBase(HttpClient);
            return await api.PutAsync<bool, Feature>(b.ToString(), detailsToUpdate, UserAuth?.CurrentUser?.JwtToken);
        }

        /// <summary>
        /// Takes a Feature rather than a flag, so the caller sets the wanted state on
        /// detailsToUpdate before calling.
        /// </summary>
        public async Task<bool> UpdateFeatureIsRetired(int featureId, Feature detailsToUpdate)
        {

            //Build Url string
            QueryStringBuilder b = new QueryStringBuilder("/Feature/UpdateFeatureIsRetired");
            b.Add("featureId", featureId);
            ZenvotraComponentApiBase api = new ZenvotraComponentApiBase(HttpClient);
            return await api.PutAsync<bool, Feature>(b.ToString(), detailsToUpdate, UserAuth?.CurrentUser?.JwtToken);
        }


    }
}
