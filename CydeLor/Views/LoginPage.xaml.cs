/*
 * Runs a two-step one-time-code login. Tapping the login button checks that the entry isn't blank
 * and posts its text to login.php. On success it prompts for a 6-digit code, which
 * checkVeryviedCode posts to verification_code.php together with the Firebase push token. A
 * rejected code re-prompts and calls checkVeryviedCode again. An accepted code saves the user's
 * fields in Preferences and swaps the app's root page. Both steps share errorStr and toggle
 * FramProgress.
 */
using CydeLor.Helpers;
using CydeLor.Internet;
using CydeLor.Models;
using CydeLor.Services;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CydeLor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        /// <summary>
        /// Collects validation messages, each ending in "*\r\n"; a non-empty value means a check
        /// failed, and it is reset to "" once shown so the next attempt starts clean.
        /// </summary>
        string errorStr;
        IAppleSignInService appleSignInService;
        /// <summary>
        /// Static, so every LoginPage instance shares this one RestClient.
        /// </summary>
        protected static RestClient _restClient = new RestClient();


        public LoginPage()
        {
            errorStr = "";
            InitializeComponent();

            this.FlowDirection = App.RTL
                ? FlowDirection.RightToLeft
                : FlowDirection.LeftToRight;

            lVersionName.Text = App.versionName;
            appleSignInService = DependencyService.Get<IAppleSignInService>();

            NavigationPage.SetHasNavigationBar(this, false);
            // Labels have no Clicked event, so tap recognizers make the sign-up and language
            // labels respond to touches.
            var SignUp_tap = new TapGestureRecognizer();
            var lLanguage_tap = new TapGestureRecognizer();

            SignUp_tap.Tapped += SignUp_tap_Tapped;
            btnLogin.Clicked += BtnLogin_ClickedAsync;
            lLanguage_tap.Tapped += LLanguage_tap_Tapped;

            lbSignUp.GestureRecognizers.Add(SignUp_tap);
            lLanguage.GestureRecognizers.Add(lLanguage_tap);
        }

        private void LLanguage_tap_Tapped(object sender, EventArgs e)
        {
            Navigation.PushAsync(new ChangeLanguage(3) { Title = AppResources.change_lan });
        }

        private async void SignUp_tap_Tapped(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new SignUppage("mobileEmail") { Title = AppResources.create_new_account });
        }

        private async void BtnLogin_ClickedAsync(object sender, EventArgs e)
        {
            // Without internet access nothing is validated or sent; only an alert is shown on the
            // app's current main page.
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                // The progress frame is shown first and hidden on every path below, after
                // validation fails or once the request returns.
                FramProgress.IsVisible = true;
                if (string.IsNullOrWhiteSpace(enEmail.Text))
                {
                    errorStr += AppResources.enter_email + "*\r\n";
                }
                if (!errorStr.Equals(""))
                {
                    lbError.Text = errorStr;
                    errorStr = "";
                    FramProgress.IsVisible = false;
                }
                else
                {
                    // The server receives the entry's text under user_mobile_email_code, whether
                    // it holds an email, mobile number or code.
                    var formContent = new
                    {
                        user_mobile_email_code = enEmail.Text,
                    };
                    var result = await _restClient.PostAsync<LoginModel>(App.API_url + "login.php", formContent, false);
                    FramProgress.IsVisible = false;
                    // Only a state of exactly "success" passes; otherwise the first server error
                    // is shown, or a fixed message when the error list is empty.
                    if (!result.state.Equals("success"))
                    {
                         lbError.Text = result.error.Count > 0? result.error[0].ToString() : "Email not fount" ;
                    }
                    else
                    {
                        // The prompt accepts at most 6 numeric characters; a cancelled or empty
                        // answer ends the flow without verification.
                        string resultCode = await DisplayPromptAsync("OTP code send to email ("+enEmail.Text+")", "OTP 6 digit", "Send", "Cancel", placeholder: "XXXXXX", maxLength: 6, keyboard: Keyboard.Numeric);

                       
                        if (!string.IsNullOrEmpty(resultCode))
                        {
                            checkVeryviedCode(resultCode);
                        }
                    }
                }
            }
            else
            {
                 await Application.Current.MainPage.DisplayAlert("Internet connection", "No internet connection", "Ok");
            }
        }


        /// <summary>
        /// Re-checks connectivity and the entry because it is also re-entered from its own retry
        /// path. Each rejection re-prompts and calls itself again, so retries continue until a code
        /// is accepted or the prompt is left empty.
        /// </summary>
        private async void checkVeryviedCode(string resultCode)
        {
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                FramProgress.IsVisible = true;
                if (string.IsNullOrWhiteSpace(enEmail.Text))
                {
                    errorStr += AppResources.enter_email + "*\r\n";
                }
                if (!errorStr.Equals(""))
                {
                    lbError.Text = errorStr;
                    errorStr = "";
                    FramProgress.IsVisible = false;
                }
                else
                {

                    // The push token is fetched before the request so it is sent with the code,
                    // and it is also kept on App.FirebaseToken.
                    App.FirebaseToken = await Plugin.FirebasePushNotification.CrossFirebasePushNotification.Current.GetTokenAsync();

                    var formContent = new
                    {
                        user_mobile_email_code = enEmail.Text,
                        code = resultCode,
                        firebase_token = App.FirebaseToken,
                    };
                    var result = await _restClient.PostAsync<LoginModel>(App.API_url + "verification_code.php", formContent, false);
                    FramProgress.IsVisible = false;
                    // On rejection the user is alerted and asked again; the new code goes through
                    // this same method.
                    if (!result.state.Equals("success"))
                    {
                        await this.DisplayAlert("OTP code", "OTP Code invalid", "OK");
                        resultCode = await DisplayPromptAsync("OTP code send to email (" + enEmail.Text + ")", "OTP 6 digit", "Send", "Cancel", placeholder: "XXXXXX", maxLength: 6, keyboard: Keyboard.Numeric);


                        if (!string.IsNullOrEmpty(resultCode))
                        {
                            checkVeryviedCode(resultCode);
                        }


                    }
                    else
                    {

                        // Only the first element of result.data is read; its six fields are stored
                        // under fixed Preferences keys.
                        Preferences.Set("id", result.data[0].id);
                        Preferences.Set("code", result.data[0].code);
                        Preferences.Set("email", result.data[0].email);
                        Preferences.Set("mobile", result.data[0].mobile);
                        Preferences.Set("name", result.data[0].name);
                        Preferences.Set("image", result.data[0].image);

                        // Replacing MainPage with a new NavigationPage rooted at EventsPage takes
                        // the login page off the navigation stack, so back navigation cannot
                        // return to it.
                        App.Current.MainPage = new NavigationPage(new EventsPage());
                    }
                }
            }
            else
            {
                await Application.Current.MainPage.DisplayAlert("Internet connection", "No internet connection", "Ok");
            }
        }


    }
}
