/*
 * Puts pages on screen directly by replacing the app's main page, then checks their text and where
 * their buttons lead. Show builds the page inside the Device.Invoke callback, wrapped in a
 * NavigationPage, and returns the screen text afterwards. Each test first signs in or opens an
 * event with the base class helpers, so that pages reading the user or the event have data.
 */
using CydeLor.Internet;
using CydeLor.Views;
using CydeLor.Views.IntroScreen;
using Newtonsoft.Json.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace CydeLor.Tests
{
    /// <summary>
    /// Pages that nothing in the app opens, checked by putting them on screen.
    /// </summary>
    public class PageTests : AppTest
    {
        /// <summary>
        /// The page comes through a factory so that it is constructed inside Device.Invoke,
        /// together with the change of main page.
        /// </summary>
        private string Show(System.Func<Page> page)
        {
            Device.Invoke(() => Application.Current.MainPage = new NavigationPage(page()));
            return Device.Screen;
        }

        [Fact]
        public void About_us_shows_the_about_text_in_the_language()
        {
            // Each StartSignedIn call restarts in the given language, so the same page is checked
            // once in Arabic and once in English.
            StartSignedIn("ar");
            Assert.Contains("label lbAbout: معرض التعليم", Show(() => new AboutUsPage()));

            StartSignedIn("en");
            string screen = Show(() => new AboutUsPage());
            Assert.Contains("label lbAbout: The education exhibition brings", screen);
            Assert.Contains("label lVersionName: version (1.0.21)", screen);
        }

        [Fact]
        public void Exhibitors_lists_the_events_exhibitors()
        {
            OpenEventHome();

            Assert.Contains("0. slider_bg.png / https://exhibition.example/img/maple.png / Maple Study Centre", Show(() => new ExhibitorPage()));
        }

        [Fact]
        public void Profile_and_tab_pages_show_the_user_and_open_the_profile_edit()
        {
            StartSignedIn();

            string screen = Show(() => new ProfilePage());
            Assert.Contains("label lName: Sara Adel", screen);
            Assert.StartsWith("== ProfileEditPage", Do("tap img_edit"));

            Assert.StartsWith("== HomePage", Show(() => new TabPage()));
        }

        [Fact]
        public void Terms_page_shows_the_terms()
        {
            StartSignedIn();

            Assert.Contains("label: Terms and conditions", Show(() => new TermsPage()));
        }

        [Fact]
        public void Intro_screens_lead_one_to_the_next_and_end_at_login()
        {
            StartSignedIn();

            // Next walks from 1 to 2 to 3 and then to login. Skip on the middle screen goes
            // straight to login.
            Assert.StartsWith("== Intro_1", Show(() => new Intro_1()));
            Assert.StartsWith("== Intro_2", Do("tap btnNext"));
            Assert.StartsWith("== Intro_3", Do("tap btnNext"));
            Assert.StartsWith("== LoginPage", Do("tap btnNext"));
            Show(() => new Intro_2());
            Assert.StartsWith("== LoginPage", Do("tap btnSkip"));
        }

        [Fact]
        public void Forget_password_checks_the_email_code_and_new_password()
        {
            StartSignedIn();
            Show(() => new ForgetPasswordPage());

            Assert.Contains("label lbError: This e-mail is not registered", Do("type enMobile nobody@example.com", "tap btnSendMobile"));
            string screen = Do("type enMobile sara@example.com", "tap btnSendMobile");
            // Once a known email is accepted, the email entry is gone from the screen.
            Assert.DoesNotContain("enMobile", screen);
            // The server is asked directly for a code, and its answer must not contain the code
            // that was mailed.
            var answer = new RestClient().PostAsync<JObject>(ApiUrl + "sendVerificationCodeChangePasswordToEmail.php", new { email = "sara@example.com" }, false).Result;
            Assert.DoesNotContain(LastMailTo("sara@example.com"), answer.ToString());
            // A two-digit code is refused as incomplete before it is compared with the mailed one.
            Assert.Contains("label lbErrorCode: Enter the full code", Do("type enCode 12", "tap btnConfirmCode"));
            // A wrong code is built from the mailed one in the same way as the login tests do it.
            Assert.Contains("label lbErrorCode: The confirmation code is wrong", Do("type enCode " + (LastMailTo("sara@example.com") == "000000" ? "111111" : "000000"), "tap btnConfirmCode"));

            screen = Do("type enCode " + LastMailTo("sara@example.com"), "tap btnConfirmCode");
            Assert.Contains("entry enPassword: \"\" (Password)", screen);

            // The new password is checked first for a length of at least 8 and then for a matching
            // repeat.
            Assert.Contains("label lbError: Password must be at least 8 characters", Do("type enPassword short", "tap btnSendNewPass"));
            Assert.Contains("label lbError: Passwords do not match", Do("type enPassword longenough", "type enRePassword different", "tap btnSendNewPass"));
        }
    }
}
