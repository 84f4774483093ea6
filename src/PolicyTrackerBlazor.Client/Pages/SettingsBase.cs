/*
 * Registers the browser for push notifications for the signed-in account. After the first render
 * it hands a .NET reference to the page script and runs the script's main. The script calls
 * UpdateSubscriptionModel with the subscription's endpoint and keys, and a valid form submit posts
 * that model to the API. Dispose releases the reference.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using PolicyTrackerBlazor.Client.Shared;
using PolicyTrackerBlazor.Shared.Models;
using System;
using System.Threading.Tasks;
using ZenvotraApi.Shared;
using ZenvotraApi.Shared.Security;
using ZenvotraApi.Shared.Shared;
using ZenvotraComponentLibraryEx.Services;
using ZenvotraTools.StringUtilities;

namespace PolicyTrackerBlazor.Client.Pages
{
    public class SettingsBase : PolicyTrackerBlazorComponentBase, IDisposable
    {
        public AccountPushSubscription SubscriptionModelToSave = new AccountPushSubscription();

        // Kept so that it is released with the page; the script holds it until then.
        private DotNetObjectReference<SettingsBase> _selfReference;

        [Inject]
        protected ToastService ToastService { get; set; }

        public async Task HandleValidSubmit() 
        {
            var queryStringBuilder = new QueryStringBuilder("/AccountPushSubscription/Subscribe");

            var api = new PolicyTrackerBlazorApiBase(HttpClient);
            // The account is set at submit time, so the saved model belongs to the user signed in
            // when the form is submitted.
            SubscriptionModelToSave.AccountGuid = UserAuth.CurrentUser.AccountGuid;
            await api.PostAsync<AccountPushSubscription, AccountPushSubscription>(queryStringBuilder.ToString(), SubscriptionModelToSave, UserAuth?.CurrentUser?.JwtToken);
            ToastService.ShowToast("Success", ToastLevelEnum.Success, 5000);
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                // This runs only on the first render, so the script gets one reference. The
                // reference is passed before main is invoked, so anything main calls back can
                // reach this component.
                _selfReference = DotNetObjectReference.Create(this);
                await JSRuntime.InvokeVoidAsync("setPushSettingsReference", _selfReference);
                await JSRuntime.InvokeVoidAsync("main");
            }
        }

        [JSInvokable("UpdateSubscriptionModel")]
        public void UpdateSubscriptionModel(string endpoint, string p256dh, string auth)
        {
            SubscriptionModelToSave.Endpoint = endpoint;
            SubscriptionModelToSave.P256dh = p256dh;
            SubscriptionModelToSave.Auth = auth;
        }

        public void Dispose()
        {
            _selfReference?.Dispose();
        }
    }
}
