using System.Linq;
using System.Net.Http;
using System.Threading;
using Xamarin.Essentials;
using Xunit;
using ZXing.Net.Mobile.Forms;

namespace CydeLor.Tests
{
    public class EventTests : AppTest
    {
        /// <summary>
        /// One client shared by every test; the agenda and map tests use it to fetch from the
        /// in-process API what the web view and image point at.
        /// </summary>
        private static readonly HttpClient Http = new HttpClient();

        [Fact]
        public void An_unregistered_event_is_confirmed_registered_and_opened()
        {
            StartSignedIn();

            string screen = Do("item listView 1");
            Assert.Contains("** alert: You are not registered: Do you want to register to attend the exhibition? [ok] [Cancel]", screen);
            // Declining leaves the visitor on the events list with the server untouched; the base
            // class resets the visitor to event 1 only before each test.
            Assert.StartsWith("== EventsPage", Do("no"));
            Assert.DoesNotContain("2", Server.FindUser("1").events);

            screen = Do("item listView 1", "yes");

            Assert.StartsWith("== HomePage", screen);
            Assert.Contains("label lEventName: Education Fair Alexandria", screen);
            Assert.Contains("2", Server.FindUser("1").events);
            // Besides registering on the server, the app remembers the opened event locally under
            // eventId.
            Assert.Equal("2", Preferences.Get("eventId", ""));
        }

        [Fact]
        public void An_event_that_is_gone_shows_the_server_error()
        {
            StartSignedIn();
            var ev = Server.FindEvent("2");
            // Taking event 2 off the shared server makes registration fail, and finally adds it
            // back so later tests still find it.
            Server.Events.Remove(ev);
            try
            {
                string screen = Do("item listView 1", "yes");

                Assert.Contains("** alert: Error: Unknown event [OK]", screen);
                // An empty line answers the alert, after which the events list is still showing.
                Assert.StartsWith("== EventsPage", Do(""));
            }
            finally
            {
                Server.Events.Add(ev);
            }
        }

        [Fact]
        public void The_badge_shortcut_shows_the_badge_with_its_qr_code()
        {
            StartSignedIn();

            string screen = Do("tap fMyBadge");

            Assert.StartsWith("== MyBadge: My badge", screen);
            Assert.Contains("label lName: Sara Adel", screen);
            Assert.Contains("label lEmail: sara@example.com", screen);
            Assert.Contains("label lCode: CL100001", screen);
            // The screen text only shows that a picture exists, so the encoded value is checked on
            // the control itself.
            Assert.Equal("CL100001", View<ZXingBarcodeImageView>("QRView").BarcodeValue);
            Assert.Contains("image QRView: (picture)", screen);
        }

        [Fact]
        public void The_event_home_shows_the_event_its_sponsors_and_opens_the_map_and_social_links()
        {
            string screen = OpenEventHome();

            Assert.Contains("label lEventName: Study Abroad Expo Cairo", screen);
            Assert.Contains("tap lAddress: Cairo International Convention Center, Nasr City, Cairo (open map)", screen);
            Assert.Contains("*0. slider_bg.png / https://exhibition.example/img/nile.png / gold.png", screen);
            Assert.Contains(" 2. slider_bg.png / https://exhibition.example/img/thames.png / silver.png", screen);
            Assert.Contains("label lName: Sara Adel", screen);
            Do("tap lAddress", "tap lInstagram");
            Assert.Contains("browser: https://maps.example/?q=Cairo+International+Convention+Center", ConsoleText.ToString());
            Assert.Contains("browser: https://www.instagram.com/seldetia.eg/", ConsoleText.ToString());

            // Waiting just over five seconds lets the slider advance, so the star moves from item
            // 0 to item 1.
            Thread.Sleep(5200);
            Assert.Contains("*1. slider_bg.png / https://exhibition.example/img/danube.png", Do(""));
        }

        [Fact]
        public void A_newer_app_version_on_the_server_asks_for_the_update()
        {
            // Setting the server's version to 22, one above the 21 restored in finally, makes
            // opening the event home raise the update prompt.
            Server.AppVersionNum = 22;
            try
            {
                string screen = OpenEventHome();

                Assert.Contains("** alert: Update: Please update the app to enjoy the new features [Ok]", screen);
                // Answering the alert opens the store page, which shows up as a printed browser
                // line.
                Do("");
                Assert.Contains("browser: https://play.google.com/store/apps/details?id=PLAY_STORE_PACKAGE_ID", ConsoleText.ToString());
            }
            finally
            {
                Server.AppVersionNum = 21;
            }
        }

        [Fact]
        public void Agenda_shows_the_events_programme_page()
        {
            OpenEventHome();

            string screen = Do("tap fAgenda");

            Assert.StartsWith("== Agenda: Agenda", screen);
            Assert.Contains("web webView: " + ApiUrl + "calender.php?eventId=1", screen);
            // The page is fetched directly as well, to check that the API serves the programme for
            // event 1 and not just a URL.
            string page = Http.GetStringAsync(ApiUrl + "calender.php?eventId=1").Result;
            Assert.Contains("<h2>2027-02-12</h2><ul><li>11:00 Dr. Hana Mostafa: Choosing a university abroad</li>", page);
        }

        [Fact]
        public void Speakers_lists_the_events_speakers_with_their_talks()
        {
            OpenEventHome();

            string screen = Do("tap fSpeaker");

            Assert.StartsWith("== SpeakerPage: Speakers", screen);
            // Each item reads as index, photo URL, name, date and time, then the talk title.
            Assert.Contains("0. https://exhibition.example/img/hana.png / Dr. Hana Mostafa / 12 Feb, 2027 11:00 / Choosing a university abroad", screen);
            Assert.Contains("2. https://exhibition.example/img/laila.png / Laila Samir / 13 Feb, 2027 12:00", screen);
        }

        [Fact]
        public void Offers_lists_the_events_offers_and_a_tap_opens_the_link()
        {
            OpenEventHome();

            // Tapping the first offer opens its link, which shows up as a browser line on the
            // console.
            string screen = Do("tap fOffers", "item listView 0");

            Assert.Contains("0. https://exhibition.example/img/offer1.png / No application fee / Apply at the expo and Danube College waives its fee.", screen);
            Assert.Contains("browser: https://exhibition.example/offers/danube", ConsoleText.ToString());
        }

        [Fact]
        public void Gallery_shows_the_pictures()
        {
            OpenEventHome();

            string screen = Do("tap fExhibitor");

            Assert.StartsWith("== GallaryPage: Gallery", screen);
            Assert.Contains("0. https://exhibition.example/img/gallery_cairo_1.png", screen);
        }

        [Fact]
        public void The_exhibition_map_shows_the_events_map_picture()
        {
            OpenEventHome();

            string screen = Do("tap fMap");

            Assert.Contains("image mapImage: " + ApiUrl + "assets/map1.png", screen);
            // The picture must be served by the API as a PNG, not just be named in the view.
            var picture = Http.GetAsync(ApiUrl + "assets/map1.png").Result;
            Assert.Equal("image/png", picture.Content.Headers.ContentType.MediaType);
        }
    }
}
