/*
 * Runs a three-step password-recovery screen. An email address is checked locally and posted to
 * the server to request a verification code, and on success the code-entry section replaces the
 * email field. Confirming the code posts the email and the code with its spaces removed, and on
 * success shows the new-password fields. The new-password button only checks the two password
 * entries and shows any errors. The handlers share the errorStr field for their messages and show
 * FramProgress while they run.
 */
using CydeLor.Models;
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CydeLor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ForgetPasswordPage : ContentPage
    {
        protected Internet.RestClient _restClient;
        /// <summary>
        /// Each handler appends its validation messages here, shows the text if it is not empty,
        /// and then resets it to "" so messages do not carry over to the next press.
        /// </summary>
        private string errorStr = "";

        /// <summary>
        /// Holds the code entry's length after the previous change, so EnCode_TextChanged can tell
        /// whether the text got shorter.
        /// </summary>
        private int enCodeSize;

        public ForgetPasswordPage()
        {
            InitializeComponent();
            FlowDirection = App.RTL ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            _restClient = new Internet.RestClient();
            btnSendMobile.Clicked += BtnSendMobile_Clicked;
            btnSendNewPass.Clicked += BtnSendNewPass_Clicked;
            btnConfirmCode.Clicked += BtnConfirmCode_Clicked;
            enCode.TextChanged += EnCode_TextChanged;
            var lbResend_tap = new TapGestureRecognizer();
            lbResend_tap.Tapped += LbResend_tap_Tapped;
            // Tapping the resend label runs the same request as the send button, including the
            // email validation.
            lbResendCode.GestureRecognizers.Add(lbResend_tap);
        }

        private void LbResend_tap_Tapped(object sender, EventArgs e)
        {
            sendVerificationCode();
        }

        private void EnCode_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Trimming happens only when the text got shorter than last time, as on a deletion.
            // enCodeSize is then set to the resulting length, so the next change is compared
            // against it.
            if (enCode.Text.Length < enCodeSize)
            {
                enCode.Text = enCode.Text.ToString().Trim();
            }
            enCodeSize = enCode.Text.Length;
        }

        private async void BtnSendNewPass_Clicked(object sender, EventArgs e)
        {
            FramProgress.IsVisible = true;
            // Only the first failing check adds a message. The order is: blank, shorter than 8
            // characters after trimming, then different from the repeat field. For example, "abc"
            // gives the too-short message.
            if (string.IsNullOrWhiteSpace(enPassword.Text))
            {
                errorStr += AppResources.pass + "\r\n";
            }
            else if (enPassword.Text.ToString().Trim().Length < 8)
            {
                errorStr += AppResources.password_must_more_8_characters + "* \r\n";
            }
            else if (!enPassword.Text.Equals(enRePassword.Text))
            {
                errorStr += AppResources.pass_dont_match + "*\r\n";
            }
            if (!errorStr.Equals(""))
            {
                lbError.Text = errorStr;
                errorStr = "";
                FramProgress.IsVisible = false;

            }
        }

        private async void BtnSendMobile_Clicked(object sender, EventArgs e)
        {
            sendVerificationCode();
        }
        /// <summary>
        /// Shared by the send button and the resend tap. Both an empty address and one rejected by
        /// IsValidEmail add the same AppResources.email message.
        /// </summary>
        private async void sendVerificationCode()
        {
            FramProgress.IsVisible = true;
            if (string.IsNullOrWhiteSpace(enMobile.Text))
            {
                errorStr += AppResources.email + "* \r\n";
            }

            else if (!IsValidEmail(enMobile.Text))
            {
                errorStr += AppResources.email + "*\r\n";
            }
            if (!errorStr.Equals(""))
            {
                lbError.Text = errorStr;
                errorStr = "";
                FramProgress.IsVisible = false;
            }
            else
            {
                lbError.Text = "";
                var dataSend = new
                {
                    email = enMobile.Text
                };
                var result = await _restClient.PostAsync<VerificationCodeModel>(App.API_url + "/sendVerificationCodeChangePasswordToEmail.php", dataSend, false);
           
                FramProgress.IsVisible = false;
                // A "fail" state shows the first server error. Any other state counts as success:
                // the email entry and send button are hidden and the code section is shown.
                if (result.state.Equals("fail"))
                {
                    lbError.Text = result.error[0];

                }
                else
                {
                    stackVerificationCode.IsVisible = true;
                    enMobile.IsVisible = false;
                    btnSendMobile.IsVisible = false;
                }
            }
        }

        /// <summary>
        /// Works in two phases. First, the text after the first '@' is converted to its ASCII
        /// domain form with IdnMapping, and a 200 ms timeout or an invalid domain returns false.
        /// Then the result must match a simple pattern.
        /// </summary>
        public static bool IsValidEmail(string email)
        {
            if (string.IsNullOrWhiteSpace(email))
                return false;

            try
            {
// Normalize the domain
                email = Regex.Replace(email, @"(@)(.+)$", DomainMapper,
                                      RegexOptions.None, TimeSpan.FromMilliseconds(200));

                // Examines the domain part of the email and normalizes it.
                string DomainMapper(Match match)
                {
                    // Use IdnMapping class to convert Unicode domain names.
                    var idn = new IdnMapping();

                    // Pull out and process domain name (throws ArgumentException on invalid)
                    string domainName = idn.GetAscii(match.Groups[2].Value);

                    // Puts the '@' back in front of the converted domain, so the part before it
                    // stays unchanged.
                    return match.Groups[1].Value + domainName;
                }
            }
            catch (RegexMatchTimeoutException e)
            {
                return false;
            }
            catch (ArgumentException e)
            {
                return false;
            }

            try
            {
                return Regex.IsMatch(email,
                    @"^[^@\s]+@[^@\s]+\.[^@\s]+$",
                    RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(250));
            }
            catch (RegexMatchTimeoutException)
            {
                return false;
            }
        }
        /// <summary>
        /// The minimum length of 6 is checked before spaces are removed. So "12 345" passes and is
        /// sent as "12345".
        /// </summary>
        private async void BtnConfirmCode_Clicked(object sender, EventArgs e)
        {
            try
            {
                FramProgress.IsVisible = true;
                if (string.IsNullOrWhiteSpace(enCode.Text))
                {
                    errorStr += AppResources.full_code + "* \r\n";
                }
                else if (enCode.Text.Length < 6)
                {
                    errorStr += AppResources.full_code + "*  \r\n";
                }

                if (!errorStr.Equals(""))
                {
                    lbErrorCode.Text = errorStr;
                    errorStr = "";
                    FramProgress.IsVisible = false;

                }
                else
                {
                    lbErrorCode.Text = "";
                 
                    // Sends the address from enMobile under the key user_mobile_email_code,
                    // together with the cleaned code.
                    var result = await _restClient.PostAsync<LoginModel>(App.API_url + "verification_code.php", new { user_mobile_email_code = enMobile.Text, code = enCode.Text.ToString().Replace(" ", "") }, false);
                    // Any state other than "success" shows the generic code error. On success, the
                    // code section is hidden and the password fields and button are shown.
                    if (!result.state.Equals("success"))
                    {
                        
                        lbErrorCode.Text = AppResources.confirmationCodeError + "";
                    }
                    else
                    {
                        
                        stackVerificationCode.IsVisible = false;
                        btnConfirmCode.IsVisible = false;
                        enPassword.IsVisible = true;
                        enRePassword.IsVisible = true;
                        btnSendNewPass.IsVisible = true;
                    }

                }
                FramProgress.IsVisible = false;

            }
            catch (Exception ex)
            {
                // Any exception in this handler, including a failed request, ends here. Progress
                // is hidden and a connection alert is shown.
                FramProgress.IsVisible = false;
                await Application.Current.MainPage.DisplayAlert("Intrenet", "Internet connection error " + "", "Ok");
            }
        }
    }
}
