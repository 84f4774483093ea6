// The functions the pages call through JS interop.

// Pulse details: turn on Bootstrap tooltips.
window.enableTooltips = function () {
    document.querySelectorAll('[data-bs-toggle="tooltip"]').forEach(function (element) {
        bootstrap.Tooltip.getOrCreateInstance(element);
    });
};

// Settings: keep the page's .NET reference, which receives the push subscription.
window.setPushSettingsReference = function (dotNetRef) {
    window.pushSettingsRef = dotNetRef;
};

// Settings: offer push notifications where the browser has them, and subscribe when asked.
window.main = function () {
    var supported = 'serviceWorker' in navigator && 'PushManager' in window && 'Notification' in window
        && Notification.permission !== 'denied';
    document.getElementById(supported ? 'GiveAccess' : 'NoSupport').style.display = 'block';
    if (!supported) {
        return;
    }
    document.getElementById('PromptForAccessBtn').onclick = async function () {
        if (await Notification.requestPermission() !== 'granted') {
            document.getElementById('GiveAccess').style.display = 'none';
            document.getElementById('NoSupport').style.display = 'block';
            return;
        }
        await navigator.serviceWorker.register('service-worker.js');
        var registration = await navigator.serviceWorker.ready;
        // The sender's (the web API's) public key, from the client's appsettings.json.
        var settings = await (await fetch('appsettings.json')).json();
        var subscription = await registration.pushManager.subscribe({ userVisibleOnly: true, applicationServerKey: settings.PushPublicKey });
        var json = subscription.toJSON();
        await window.pushSettingsRef.invokeMethodAsync('UpdateSubscriptionModel', json.endpoint, json.keys.p256dh, json.keys.auth);
    };
};
