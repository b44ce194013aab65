/*
 * Drives the login screen with scripted commands and checks the screen text and the stored
 * preferences. Each test first calls StartAtLogin, which sets English and marks the first run as
 * done before starting, so the app opens at login rather than at the language chooser. The code
 * that the server mailed is read back with LastMailTo and typed into the prompt, so the tests
 * never need to know its value.
 */
using System;
using Xamarin.Essentials;
using Xunit;

namespace CydeLor.Tests
{
    public class LoginTests : AppTest
    {
        /// <summary>
        /// The preferences are set before Device.Start because they decide the first screen.
        /// Callers in this file ignore the returned screen text.
        /// </summary>
        private string StartAtLogin()
        {
            Preferences.Set("lan", "en");
            Preferences.Set("FirstTime", false);
            Device.Start();
            return Device.Screen;
        }

        [Fact]
        public void Login_sends_a_code_and_the_code_signs_the_user_in()
        {
            StartAtLogin();

            string screen = Do("type enEmail sara@example.com", "tap btnLogin");
            Assert.Contains("** prompt: OTP code send to email (sara@example.com)", screen);

            // The mailed code is the whole reply to the prompt. A correct code leaves the prompt
            // and stores the user's id, code and name.
            screen = Do(LastMailTo("sara@example.com"));

            Assert.StartsWith("== EventsPage", screen);
            Assert.Equal("1", Preferences.Get("id", ""));
            Assert.Equal("CL100001", Preferences.Get("code", ""));
            Assert.Equal("Sara Adel", Preferences.Get("name", ""));
        }

        [Fact]
        public void Login_without_an_email_asks_for_it_and_sends_nothing()
        {
            StartAtLogin();
            // The outbox is counted before the tap, so the test can show that no mail was sent
            // whatever earlier tests left there.
            int mails = Server.Outbox.Count;

            string screen = Do("tap btnLogin");

            Assert.Contains("label lbError: Enter your email*", screen);
            Assert.Equal(mails, Server.Outbox.Count);
        }

        [Fact]
        public void Login_with_an_unknown_email_shows_the_server_message()
        {
            StartAtLogin();

            string screen = Do("type enEmail nobody@example.com", "tap btnLogin");

            Assert.Contains("label lbError: This e-mail is not registered", screen);
            Assert.DoesNotContain("** prompt", screen);
        }

        [Fact]
        public void A_wrong_code_is_refused_and_asked_again()
        {
            StartAtLogin();
            Do("type enEmail sara@example.com", "tap btnLogin");
            string code = LastMailTo("sara@example.com");

            // This picks a code that must differ from the mailed one. If the real code is 000000
            // it sends 111111, otherwise it sends 000000.
            string screen = Do(code == "000000" ? "111111" : "000000");
            Assert.Contains("** alert: OTP code: OTP Code invalid", screen);
            // An empty reply dismisses the alert and brings the prompt back. No id is stored until
            // the right code is given.
            screen = Do("");
            Assert.Contains("** prompt: OTP code send to email", screen);
            Assert.Equal("", Preferences.Get("id", ""));

            Assert.StartsWith("== EventsPage", Do(code));
        }

        [Fact]
        public void Offline_login_says_there_is_no_internet()
        {
            StartAtLogin();
            // The offline switch is set only after the app has reached login, so it takes effect
            // for the login tap.
            Environment.SetEnvironmentVariable("CYDELOR_OFFLINE", "1");

            string screen = Do("type enEmail sara@example.com", "tap btnLogin");

            Assert.Contains("** alert: Internet connection: No internet connection [Ok]", screen);
        }
    }
}
