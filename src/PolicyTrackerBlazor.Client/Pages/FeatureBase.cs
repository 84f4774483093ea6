/*
 * Backs the features page, which loads features, feature groups and site projects from their
 * managers. Features are split into an active list and a retired list, each narrowed by its own
 * search term. The add and edit modals are shown or hidden through boolean flags. Each successful
 * save reloads every list through LoadFeatureData, which reapplies both search terms, and then
 * shows a toast. Failed saves keep the current data and show a failure toast instead.
 */
using BlazorStrap;
using Microsoft.AspNetCore.Components;
using Microsoft.TeamFoundation.Common;
using PolicyTrackerBlazor.Client.Managers;
using PolicyTrackerBlazor.Client.Shared;
using ZenvotraApi.Shared;
using ZenvotraApi.Shared.Auth;
using ZenvotraComponentLibraryEx.Helpers;
using ZenvotraComponentLibraryEx.Services;

namespace PolicyTrackerBlazor.Client.Pages
{
    public class FeatureBase : PolicyTrackerBlazorComponentBase
    {
       
        /// <summary>
        /// Holds the feature opened for editing; its FeatureId is the id sent when the edit is
        /// saved.
        /// </summary>
        public Feature FeatureDetails { get; set; }


        public bool AddFeatureModalIsVisible { get; set; }
        public bool EditFeatureModalIsVisible { get; set; }
        public bool IsProgrammer { get; set; }
        /// <summary>
        /// Starts true and is cleared only after the first data load finishes in
        /// OnInitializedAsync.
        /// </summary>
        public required bool Loading { get; set; } = true;

        /// <summary>
        /// The full list sorted by name. Both displayed lists are derived from it, so searches can
        /// narrow and widen again without another server call.
        /// </summary>
        public List<Feature> FeaturesBase { get; set; } = new List<Feature>();
        public List<Feature> Features { get; set; } = new List<Feature>();
        public List<Feature> RetiredFeatures { get; set; } = new List<Feature>();
        public List<FeatureGroup> FeatureGroups { get; set; } = new List<FeatureGroup>();
        public List<SiteProject> SiteProjects { get; set; } = new List<SiteProject>();

        public Feature NewFeatureDetails { get; set; } = new Feature();
        public Feature EditFeatureDetails { get; set; } = new Feature();

        /// <summary>
        /// The search handlers store these lowercased. Their empty start value matches every name,
        /// because Contains("") is true.
        /// </summary>
        public string SearchTerm { get; set; } = "";
        public string RetiredSearchTerm { get; set; } = "";

        [Inject]
        protected ToastService ToastService { get; set; }

        [Inject]
        public FeatureManager FeatureManager { get; set; }

        [Inject]
        public FeatureGroupManager FeatureGroupManager { get; set; }

        [Inject]
        public SiteProjectManager SiteProjectManager { get; set; }

        [Inject]
        private IBlazorStrap _blazorStrap { get; set; }
        private async Task<List<FeatureGroup>> GetFeatureGroups()
        {
            // Groups and site projects are sorted by name here, so any list built from them shows
            // them in that order.
            return (await FeatureGroupManager.GetAllFeatureGroup()).OrderBy(x => x.FeatureGroupName).ToList();
        }

        private async Task<List<SiteProject>> GetSiteProjects()
        {
            return (await SiteProjectManager.GetSiteProjects()).OrderBy(x => x.SiteProjectName).ToList();
        }

        private async Task<List<Feature>> GetFeatures()
        {
            return (await FeatureManager.GetFeatures()).OrderBy(t => t.FeatureName).ToList();
        }

        private async Task LoadFeatureData()
        {
            FeaturesBase = await GetFeatures();
            // Reapplies the stored search terms after each reload so saved changes do not clear an
            // active search; name or group is matched, as in the search handlers.
            Features = FeaturesBase.Where(x => (x.FeatureName.ToLower().Contains(SearchTerm) || x.FeatureGroup.ToLower().Contains(SearchTerm)) && !x.IsRetired).ToList();

            RetiredFeatures = FeaturesBase.Where(x => (x.FeatureName.ToLower().Contains(RetiredSearchTerm) || x.FeatureGroup.ToLower().Contains(RetiredSearchTerm)) && x.IsRetired).ToList();

            // Groups are reloaded after features as well, since AddNewFeature checks group ids
            // against this list.
            FeatureGroups = await GetFeatureGroups();
            SiteProjects = await GetSiteProjects();
        }

        protected override async Task OnInitializedAsync()
        {            
            await LoadFeatureData();
            // The programmer flag comes from the signed-in user's permissions and is set once, at
            // load.
            IsProgrammer = UserAuth.CurrentUser.Permissions.Contains(PermissionEnum.Programmer);
           
            await base.OnInitializedAsync();
            StateHasChanged();
            Loading = false;
        }

        public async void OpenNewFeatureModal()
        {
            AddFeatureModalIsVisible = true;
            // The new feature's live and sunset dates start at the moment the add modal opens.
            NewFeatureDetails.FeatureSunsetDateZoned = DateTime.Now;
            NewFeatureDetails.FeatureLiveDateZoned = DateTime.Now;
            StateHasChanged();
        }
         
        public void OpenEditModal(Feature feature)
        {
            EditFeatureDetails = feature;
            EditFeatureModalIsVisible = true;
            FeatureDetails = feature;
            StateHasChanged();
        }

        public async Task<bool> UpdateFeatureDetails()
        {
            // The signed-in user is recorded as the last saver before the update is sent.
            EditFeatureDetails.LastSavedByEmployeeGuid = UserAuth.CurrentUser.AccountGuid;
            var result = await FeatureManager.UpdateFeatureDetails(FeatureDetails.FeatureId, EditFeatureDetails);
            if (result)
            {
                EditFeatureModalIsVisible = false;
                await LoadFeatureData();
                StateHasChanged();
                ShowToast("Update Feature Save Success", BSColor.Success);
            }
            else
            {
                ShowToast("Update Feature Save Failed", BSColor.Danger);
            }
            return result;
        }

        public async Task<bool> AddNewFeature()
        {
            // Checks run in order and stop at the first failure, each with its own toast: a name
            // must be present, longer than three characters, and in a known group.
            if (TFCommonUtil.IsNullOrEmpty(NewFeatureDetails.FeatureName))
            {
                ShowToast("Feature name is Required", BSColor.Danger);
                return false;
            }

            // Count() counts characters, so "Abc" is rejected and "Abcd" passes.
            if (NewFeatureDetails.FeatureName.Count() <= 3)
            {
                ShowToast("Required Feature Name Length is greater than 3", BSColor.Danger);
                return false;
            }

            // A group id that matches no loaded group, such as an unset default, fails here.
            if (FeatureGroups.All(g => g.FeatureGroupId != NewFeatureDetails.FeatureGroupId))
            {
                ShowToast("Feature Group is Required", BSColor.Danger);
                return false;
            }

            // The group name is copied from the selected group id, which the check above found.
            NewFeatureDetails.FeatureGroup = FeatureGroups.Where(g => g.FeatureGroupId == NewFeatureDetails.FeatureGroupId).SingleOrDefault().FeatureGroupName.ToString();
            NewFeatureDetails.DateCreatedZoned = DateTimeOffset.Now;
            var result = await FeatureManager.AddFeature(NewFeatureDetails);
            if (result)
            {
                // A successful add resets the form so the next open starts blank; a failed add
                // keeps what was entered.
                NewFeatureDetails = new Feature() { };
                AddFeatureModalIsVisible = false;
                await LoadFeatureData();
                StateHasChanged();
                ShowToast("Feature Save Success", BSColor.Success);
            }
            else
            {
                ShowToast("Feature Save Failed", BSColor.Danger);
            }
            return result;
        }

        public void ModalClose(string modalName)
        {
            // Any name other than "addFeatureModal" closes the edit modal.
            if (modalName == "addFeatureModal")
            {
                AddFeatureModalIsVisible = false;
            }
            else
            {
                EditFeatureModalIsVisible = false;
            }
            StateHasChanged();
        }

        public async Task OnSearch(ChangeEventArgs e)
        {
            // The term is lowered once here, and each name and group is lowered before Contains,
            // so matching ignores case.
            SearchTerm = e.Value.ToString().ToLower();
            Features = FeaturesBase.Where(x => (x.FeatureName.ToLower().Contains(SearchTerm) || x.FeatureGroup.ToLower().Contains(SearchTerm)) && !x.IsRetired).ToList();
            StateHasChanged();
        }

        public async Task OnSearchRetired(ChangeEventArgs e)
        {
            RetiredSearchTerm = e.Value.ToString().ToLower();
            RetiredFeatures = FeaturesBase.Where(x => (x.FeatureName.ToLower().Contains(RetiredSearchTerm) || x.FeatureGroup.ToLower().Contains(RetiredSearchTerm)) && x.IsRetired).ToList();
            StateHasChanged();
        }

        public async Task<bool> UpdateLiveDate(ChangeEventArgs e, int featureId)
        {
            var newdate = e.Value.ToString();
            // Text that is not a date is refused like a failed update, not parsed into an exception.
            if (newdate != "0000-00-00" && !DateTimeOffset.TryParse(newdate, out _))
            {
                ShowToast("Live Date Update Failed", BSColor.Danger);
                return false;
            }

            // Only the id, the saver and the live date are set; the other fields keep their
            // defaults.
            var feature = new Feature
            {
                FeatureId = featureId,
                LastSavedByEmployeeGuid = UserAuth.CurrentUser.AccountGuid,
                FeatureLiveDateZoned = (newdate == "0000-00-00") ? DateTimeOffset.Now : DateTimeOffset.Parse(newdate)
            };

            var result = await FeatureManager.UpdateFeatureLiveDate(featureId, feature);
            if (result)
            {
                await LoadFeatureData();
                StateHasChanged();
                ShowToast("Live Date Update Success", BSColor.Success);
            }
            else
            {
                ShowToast("Live Date Update Failed", BSColor.Danger);
            }
            return result;
        }

        public async Task<bool> UpdateSunsetDate(ChangeEventArgs e, int featureId)
        {
            var newdate = e.Value.ToString();
            // Text that is not a date is refused like a failed update, not parsed into an exception.
            if (newdate != "0000-00-00" && !DateTimeOffset.TryParse(newdate, out _))
            {
                ShowToast("Sunset Date Update Failed", BSColor.Danger);
                return false;
            }
            var feature = new Feature
            {
                FeatureId = featureId,
                LastSavedByEmployeeGuid = UserAuth.CurrentUser.AccountGuid,
                FeatureSunsetDateZoned = (newdate == "0000-00-00") ? DateTimeOffset.Now : DateTimeOffset.Parse(newdate)
            };

            var result = await FeatureManager.UpdateFeatureSunsetDate(featureId, feature);
            if (result)
            {
                await LoadFeatureData();
                StateHasChanged();
                ShowToast("Sunset Date Update Success", BSColor.Success);
            }
            else
            {
                ShowToast("Sunset Date Update Failed", BSColor.Danger);
            }
            return result;
        }

        public async Task<bool> UpdateRetiredStatus(int featureId)
        {

            // IsRetired is sent as false for the given feature; a success reload moves the feature
            // to the list that matches the stored flag.
            var feature = new Feature
            {
                FeatureId = featureId,
                LastSavedByEmployeeGuid = UserAuth.CurrentUser.AccountGuid,
                IsRetired = false
            };

            var result = await FeatureManager.UpdateFeatureIsRetired(featureId, feature);
            if (result)
            {
                await LoadFeatureData();
                StateHasChanged();
                ShowToast("Feature Retired Status Update Success", BSColor.Success);
            }
            else
            {
                ShowToast("Feature Retired Status Update Failed", BSColor.Danger);
            }
            return result;
        }
        private void ShowToast(string message, BSColor color)
        {
            _blazorStrap.Toaster.Add("Notification", message, o =>
            {
                o.Color = color;
                // Toasts close after 1500 ms and appear at the top right.
                o.CloseAfter = 1500;
                o.Toast = Toast.TopRight;
            });
        }
    }
}
