/*
 * Holds app-wide static settings such as API URLs, the push token and text direction. The
 * constructor picks the UI culture from the saved "lan" preference, subscribes to Firebase push
 * events and shows a Splash page inside a NavigationPage. On start, if an Apple sign-in service is
 * registered and an Apple user ID is stored, it checks that credential and sends the user to the
 * login page when the credential is revoked or not found.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using CydeLor.Models;
using CydeLor.Services;
using CydeLor.Views;
using Plugin.FirebasePushNotification;
using Plugin.Multilingual;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CydeLor
{
    public partial class App : Application
    {
        public static readonly string GOOGLE_MAP_API_KEY = Device.OS == TargetPlatform.iOS ? "YOUR_GOOGLE_MAPS_API_KEY" : "YOUR_GOOGLE_MAPS_API_KEY";
        public static readonly string BASE_URL = Environment.GetEnvironmentVariable("CYDELOR_BASE_URL") ?? "https://api.example/";
        public static readonly string BASE_API_url = $"{BASE_URL}system/api/";
        public static readonly string API_url = $"{BASE_API_url}v1/users/";
        public static string notoficationType;
        public static string customerId;
        public static string orderId;
        public static string FirebaseToken = "";
        public static bool IsNotofication = false;
        public static bool RTL = true;
        public static string versionName = "version (1.0.21)";
        public static int versionNum = 21;
        public const string AppleUserIdKey = nameof(AppleUserIdKey);
        string _appleUserId;

        public App()
        {
            // Set before InitializeComponent so the experimental RadioButton is enabled when the
            // XAML loads.
            Device.SetFlags(new[] { "RadioButton_Experimental" });
            InitializeComponent();

            // Any value other than "en", including a missing preference (empty default), falls to
            // Arabic, which is then saved as "ar".
            if (Preferences.Get("lan", "").Equals("en"))//english
            {
                CrossMultilingual.Current.CurrentCultureInfo = new CultureInfo("en");
                RTL = false;
            }
            else
            {//must be arabic
                Preferences.Set("lan", "ar");
                CrossMultilingual.Current.CurrentCultureInfo = new CultureInfo("ar-KW");
                RTL = true;
            }
            CrossFirebasePushNotification.Current.OnTokenRefresh += (s, p) =>
            {
                // FirebaseToken stays empty until the plugin raises a token refresh.
                FirebaseToken = p.Token;
            };
            CrossFirebasePushNotification.Current.OnNotificationReceived += (s, p) =>
            {
            };
            CrossFirebasePushNotification.Current.OnNotificationOpened += (s, p) =>
            {
            };
            CrossFirebasePushNotification.Current.OnNotificationAction += (s, p) =>
            {
            };
            CrossFirebasePushNotification.Current.OnNotificationDeleted += (s, p) =>
            {
            };
            MainPage = new NavigationPage(new Splash());
        }

        


        protected override async void OnStart()
        {
            var appleSignInService = DependencyService.Get<IAppleSignInService>();
            if (appleSignInService != null)
            {
                // If no ID is stored, the credential check below is skipped.
                _appleUserId = await SecureStorage.GetAsync(AppleUserIdKey);

                if (appleSignInService.IsAvailable && !string.IsNullOrEmpty(_appleUserId))
                {
                    var credentialState = await appleSignInService.GetCredentialStateAsync(_appleUserId);

                    switch (credentialState)
                    {
                        case AppleSignInCredentialState.Revoked:
                        case AppleSignInCredentialState.NotFound:
                            // The Apple ID credential is either revoked or was not found, so show the sign-in UI.
                            SecureStorage.Remove(AppleUserIdKey);
                            // Replaces the whole navigation stack; any other credential state
                            // leaves the current page in place.
                            MainPage = new LoginPage();
                            break;
                    }
                }
            }
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
    }
}
