/*
 * Opens the signed-in menu and follows each of its entries, then exercises the sponsor, news,
 * notification, profile edit, account deletion, rating, logout and push token flows against the
 * test server. Most tests begin from OpenEventHome and drive the app with Do. They read back the
 * rendered screen, the console text for links opened outside the app, the stored preferences and
 * the server's user and rating records. The profile save test restores the seeded user in a
 * finally block, and the email and delete tests work on throwaway users, so the seeded user stays
 * as other tests expect it.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using CydeLor.Views;
using Xamarin.Essentials;
using Xunit;

namespace CydeLor.Tests
{
    public class MenuTests : AppTest
    {
        /// <summary>
        /// A file that hands back at most two bytes a read, as a content stream may.
        /// </summary>
        private class PiecewiseFile : FileStream
        {
            public PiecewiseFile(string path) : base(path, FileMode.Open, FileAccess.Read)
            {
            }

            /// <summary>
            /// Each read is capped at two bytes, so a reader has to keep reading until Read returns
            /// 0. The seven-byte photo below arrives in pieces of 2, 2, 2 and 1 bytes.
            /// </summary>
            public override int Read(byte[] buffer, int offset, int count)
            {
                return base.Read(buffer, offset, Math.Min(count, 2));
            }
        }

        [Fact]
        public void The_menu_opens_each_of_its_pages()
        {
            string screen = OpenEventHome();
            // Carriage returns are removed so the expected menu block can be written with plain
            // newlines.
            Assert.Contains("-- menu --\nimage ImgUser: rate.png\nlabel lName: Sara Adel\nlabel lEmail: sara@example.com\n", screen.Replace("\r", ""));

            Assert.StartsWith("== ProfileEditPage: Update data", Do("tap img_edit"));
            Assert.StartsWith("== HomePage", Do("back"));
            Assert.StartsWith("== SponsorsPage: Sponsors", Do("tap btnSponsor", ""));
            Assert.StartsWith("== NewsPage: News", Do("back", "tap btnNews"));
            Assert.StartsWith("== MyNotificationPage: Notifications", Do("back", "tap btnNotifications"));
            // Each menu entry is left with back before the next one is tapped. The web pages are
            // checked by the address their web view shows.
            Assert.Contains("web webView: https://sampleorg.example/about-us/", Do("back", "tap btnAboutUs"));
            Assert.Contains("web webView: https://sampleorg.example/contact/", Do("back", "tap btnHelpCenter"));
            Assert.StartsWith("== RateAppPage: Rate the app", Do("back", "tap btnRate"));
            Assert.StartsWith("== ChangeLanguage: Change language", Do("back", "tap btnChangeLanguage"));
            // The YouTube link opens outside the app, so it is checked in the console text rather
            // than on the screen.
            Do("back", "tap fAgenda", "tap lYouTube");
            Assert.Contains("browser: https://www.youtube.com/@sampleorg/videos", ConsoleText.ToString());
            Assert.StartsWith("== EventsPage", Do("back", "tap btnFutureEvents"));
        }

        [Fact]
        public void Sponsors_show_their_package_badges()
        {
            OpenEventHome();

            string screen = Do("tap btnSponsor");

            // Each sponsor row shows a background, the logo and a badge image that follows the
            // sponsor's package type.
            Assert.Contains("0. slider_bg.png / https://exhibition.example/img/nile.png / gold.png", screen);
            Assert.Contains("1. slider_bg.png / https://exhibition.example/img/danube.png / platinum.png", screen);
            Assert.Contains("2. slider_bg.png / https://exhibition.example/img/thames.png / silver.png", screen);
        }

        [Fact]
        public void News_lists_the_events_news_and_a_tap_opens_the_link()
        {
            OpenEventHome();

            string screen = Do("tap btnNews", "item listView 0");

            Assert.Contains("0. https://exhibition.example/img/news1.png / Forty universities confirmed", screen);
            Assert.Contains("browser: https://exhibition.example/news/cairo-universities", ConsoleText.ToString());
        }

        [Fact]
        public void Notifications_show_the_users_own_before_the_general_ones()
        {
            StartSignedIn();
            // Registering for the second listed event with a yes gives the user an own
            // notification dated today, which must be listed before the general one.
            Do("item listView 1", "yes");

            string screen = Do("tap btnNotifications");

            // Today's date is formatted with the invariant culture so the expectation does not
            // depend on the machine's locale.
            Assert.Contains("0. " + DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + " / Education Fair Alexandria / You are registered.", screen);
            Assert.Contains("1. 2026-12-01 / Welcome / Register at an event to get your badge.", screen);
        }

        [Fact]
        public void Profile_edit_shows_the_profile_and_saves_the_changes()
        {
            // The seeded user object is held directly, so the checks below read the server's
            // stored values and the finally block can put them back.
            var user = Server.FindUser("1");
            string mobile = user.mobile;
            string photo = Path.GetTempFileName();
            File.WriteAllBytes(photo, new byte[] { 0xFF, 0xD8, 0xFF, 0xE0, 1, 2, 3 });
            // The photo's path is set in CYDELOR_PHOTO before the app opens; tapping imgTakeImage
            // later takes this file.
            Environment.SetEnvironmentVariable("CYDELOR_PHOTO", photo);
            OpenEventHome();

            string screen = Do("tap img_edit");
            Assert.Contains("entry enFName: \"Sara\" (First name)", screen);
            Assert.Contains("date pickerBirthDate: 2006-04-20", screen);
            Assert.Contains("picker pickerCity (Select city): [Cairo] |", screen);
            Assert.Contains("picker pickerEducationType (Education type): [American diploma] |", screen);
            Assert.Contains("picker pickerDesiredDestination (Desired destination): Egypt", screen);
            Assert.Contains("| [Germany] |", screen);
            using (var pieces = new PiecewiseFile(photo))
            {
                // ToArray gets the two-bytes-a-read stream and must still return all seven bytes.
                Assert.Equal(new byte[] { 0xFF, 0xD8, 0xFF, 0xE0, 1, 2, 3 }, ((ProfileEditPage)Device.TopPage).ToArray(pieces));
            }

            // Country index 3 and city index 1 give Kuwait and Hawalli, as asserted below. The
            // education type and destination are left untouched and keep their shown values.
            screen = Do("type enMobile 01055556666", "pick pickerCountry 3", "pick pickerCity 1", "tap imgTakeImage", "tap btnSave");
            try
            {
                Assert.StartsWith("== HomePage", screen);
                Assert.Equal(new[] { "01055556666", "Kuwait", "Hawalli", "American diploma", "Germany" }, new[] { user.mobile, user.country, user.city, user.education_type, user.studying_abroad_destination });
                Assert.Equal("01055556666", Preferences.Get("mobile", ""));
                Assert.Equal(user.image, Preferences.Get("image", ""));
                // The uploaded image is fetched from the address the server stored and must equal
                // the photo byte for byte.
                Assert.Equal(File.ReadAllBytes(photo), new HttpClient().GetByteArrayAsync(user.image).Result);
            }
            finally
            {
                // This runs even when an assertion fails. Country, city and image are reset to
                // fixed values, not to values saved beforehand.
                user.mobile = mobile;
                user.country = "Egypt";
                user.city = "Cairo";
                user.image = "";
                File.Delete(photo);
            }
        }

        [Fact]
        public void Profile_edit_refuses_an_empty_name_and_a_bad_email()
        {
            OpenEventHome();
            Do("tap img_edit");

            // The first name is typed as whitespace only. Both errors appear in one label, joined
            // by CRLF.
            string screen = Do("type enFName  ", "type enEmail sara-at-example", "tap btnSave");

            Assert.StartsWith("== ProfileEditPage", screen);
            Assert.Contains("label lbError: First name* \r\nEmail*", screen);
            // The server still holds the old first name, so nothing was saved.
            Assert.Equal("Sara", Server.FindUser("1").f_name);
        }

        [Fact]
        public void Profile_edit_refuses_another_users_email()
        {
            OpenEventHome();
            Do("tap img_edit");
            // The other user is added after the edit page has opened. It is removed before the
            // asserts, so a failing assert cannot leave it on the server.
            Server.Users.Add(new ApiServer.User { id = "99", email = "taken@example.com" });

            string screen = Do("type enEmail taken@example.com", "tap btnSave");
            Server.Users.RemoveAll(u => u.id == "99");

            Assert.Contains("label lbError: This e-mail is already registered", screen);
            Assert.Equal("sara@example.com", Server.FindUser("1").email);
        }

        [Fact]
        public void Deleting_the_account_deletes_it_and_signs_out_to_login()
        {
            OpenEventHome();
            Server.Users.Add(new ApiServer.User { id = "98", email = "leaving@example.com", f_name = "Leaving" });
            // The stored id is switched to the throwaway user before the edit page opens, so the
            // delete acts on that user and not on the seeded one.
            Preferences.Set("id", "98");
            Do("tap img_edit");

            string screen = Do("tap lbDeleteAccount");
            Assert.Contains("** alert: Delete your account:", screen);
            screen = Do("yes");

            Assert.StartsWith("== LoginPage", screen);
            // The id is cleared to an empty string rather than removed, so the null default is not
            // what comes back.
            Assert.Equal("", Preferences.Get("id", null));
            Assert.Null(Server.FindUser("98"));
        }

        [Fact]
        public void Rating_sends_the_stars_and_comment_and_refuses_an_empty_comment()
        {
            OpenEventHome();
            int ratings = Server.Ratings.Count;

            // btnRate is tapped twice: first in the menu to open the page, then on the page to
            // submit four stars with no comment.
            string screen = Do("tap btnRate", "tap imgRate4", "tap btnRate");
            Assert.Contains("label lbError: Write your comment", screen);
            // The stars up to the chosen one become active and the fifth stays plain.
            Assert.Contains("button imgRate4: star_active.png\nbutton imgRate5: star.png", screen.Replace("\r", ""));
            Assert.Equal(ratings, Server.Ratings.Count);

            screen = Do("type edText Great fair", "tap btnRate");

            Assert.StartsWith("== HomePage", screen);
            var rating = Server.Ratings.Last();
            // The stored rating carries user 1, four stars, the comment and an order id of 0.
            Assert.Equal(new[] { "1", "4", "Great fair", "0" }, new[] { rating.UserId, rating.Rate.ToString(), rating.Comment, rating.OrderId });
        }

        [Fact]
        public void Logout_signs_out_to_login()
        {
            OpenEventHome();

            string screen = Do("tap btnLogout");

            Assert.StartsWith("== LoginPage", screen);
            Assert.Equal("", Preferences.Get("id", null));
        }

        [Fact]
        public void The_push_token_reaches_sign_up_login_and_profile_save()
        {
            // A unique email for each run lets the sign-up succeed on a server that keeps earlier
            // users.
            string email = "token" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.com";
            Preferences.Set("lan", "en");
            Preferences.Set("FirstTime", false);
            Device.Start();
            Do("tap lbSignUp", "type enFName Nour", "type enEmail " + email, "pick pickerUserType 0", "toggle cbTerma", "tap btnSignup");
            Do(LastMailTo(email));
            var user = Server.FindByEmail(email);
            string token = Preferences.Get("firebase_token", "");
            Assert.Equal(32, token.Length);
            Assert.Equal(token, user.firebase_token);

            // The server's token is blanked before each later step, so a matching token afterwards
            // shows that this step sent it again.
            user.firebase_token = "";
            // Picks the first event and confirms, then logs out and logs back in with the same
            // email.
            Do("item listView 0", "yes", "tap btnLogout", "type enEmail " + email, "tap btnLogin");
            Do(LastMailTo(email));
            Assert.Equal(token, user.firebase_token);

            user.firebase_token = "";
            Do("item listView 0", "tap img_edit", "tap btnSave");
            Assert.Equal(token, user.firebase_token);
        }
    }
}
