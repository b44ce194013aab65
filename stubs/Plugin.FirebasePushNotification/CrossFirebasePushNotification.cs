// Stand-in for Plugin.FirebasePushNotification (not served; no Firebase here): one token per
// install, kept in the preferences store and announced by OnTokenRefresh when it is made. No
// notification arrives, so the other events are never raised.
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Plugin.FirebasePushNotification
{
    public static class CrossFirebasePushNotification
    {
        public static FirebasePushNotification Current { get; } = new FirebasePushNotification();
    }

    public class FirebasePushNotificationTokenEventArgs : EventArgs
    {
        public FirebasePushNotificationTokenEventArgs(string token)
        {
            Token = token;
        }

        public string Token { get; }
    }

    public class FirebasePushNotification
    {
        private const string TokenKey = "firebase_token";

        public event EventHandler<FirebasePushNotificationTokenEventArgs> OnTokenRefresh;
        public event EventHandler OnNotificationReceived;
        public event EventHandler OnNotificationOpened;
        public event EventHandler OnNotificationAction;
        public event EventHandler OnNotificationDeleted;

        public Task<string> GetTokenAsync()
        {
            string token = Preferences.Get(TokenKey, "");
            if (token.Equals(""))
            {
                token = Guid.NewGuid().ToString("N");
                Preferences.Set(TokenKey, token);
                OnTokenRefresh?.Invoke(this, new FirebasePushNotificationTokenEventArgs(token));
            }
            return Task.FromResult(token);
        }
    }
}
