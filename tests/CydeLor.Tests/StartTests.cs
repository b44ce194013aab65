/*
 * Checks where the app opens for each first-run flag, language and sign-in state, and that the
 * language chooser returns to the page it was opened from. Tests that start without setting a
 * language get Arabic texts and the stored language ar.
 */
using Xamarin.Essentials;
using Xunit;

namespace CydeLor.Tests
{
    public class StartTests : AppTest
    {
        [Fact]
        public void First_start_asks_for_the_language_and_english_leads_to_login_in_english()
        {
            // No preferences are set, so this is a first start. The chooser has already stored ar
            // before any tap.
            Device.Start();
            Assert.StartsWith("== ChangeLanguage", Device.Screen);
            Assert.Equal("ar", Preferences.Get("lan", ""));

            string screen = Do("tap btnEnglish");

            Assert.StartsWith("== LoginPage", screen);
            Assert.Contains("button btnLogin: Log in", screen);
            Assert.Equal("en", Preferences.Get("lan", ""));
            // Choosing English also clears the first-run flag, so the next start skips the
            // chooser.
            Assert.False(Preferences.Get("FirstTime", true));
        }

        [Fact]
        public void Start_sends_a_signed_out_user_to_login_in_arabic_and_a_signed_in_one_to_the_events()
        {
            Preferences.Set("FirstTime", false);
            Device.Start();
            Assert.StartsWith("== LoginPage", Device.Screen);
            Assert.Contains("button btnLogin: تسجيل الدخول", Device.Screen);

            // Restarting signed in opens the events list instead of login.
            string screen = StartSignedIn();

            Assert.StartsWith("== EventsPage", screen);
            Assert.Contains("0. https://exhibition.example/img/cairo_logo.png / Study Abroad Expo Cairo / 12 Feb, 2027 - 13 Feb, 2027", screen);
        }

        [Fact]
        public void Language_from_the_menu_switches_the_texts_and_returns_to_the_events()
        {
            OpenEventHome();

            string screen = Do("tap btnChangeLanguage", "tap btnArabic");

            Assert.StartsWith("== EventsPage", screen);
            Assert.Contains("label: مرحباً", screen);
            Assert.Equal("ar", Preferences.Get("lan", ""));
            // App.RTL turns true once Arabic is chosen.
            Assert.True(App.RTL);
        }

        [Fact]
        public void Language_from_login_returns_to_login()
        {
            Preferences.Set("FirstTime", false);
            Device.Start();

            string screen = Do("tap lLanguage", "tap btnEnglish");

            Assert.StartsWith("== LoginPage", screen);
            Assert.Contains("tap lbSignUp: Don't have an account? Sign up", screen);
        }
    }
}
