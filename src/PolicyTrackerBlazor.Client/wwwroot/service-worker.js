// Shows the push notifications that arrive for a subscription made on the Settings page.
self.addEventListener('push', function (event) {
    var text = event.data ? event.data.text() : 'PolicyTracker';
    event.waitUntil(self.registration.showNotification('PolicyTracker', { body: text }));
});
