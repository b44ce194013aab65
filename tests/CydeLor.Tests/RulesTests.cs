/*
 * Checks rules that need no page: the headers, body and errors of RestClient, the spacing kept by
 * MaskedBehavior, and the text that models build for screens. RestClient is tested against a small
 * local web app started by StartEcho. Its /echo route returns the id, lang and Cache-Control
 * headers and the raw body it received, and its /broken route always answers 500.
 */
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using CydeLor.Internet;
using CydeLor.Models;
using CydeLor.Themes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace CydeLor.Tests
{
    public class RulesTests : AppTest
    {
        /// <summary>
        /// A listener that answers each request with what it received.
        /// </summary>
        private static async Task<string> StartEcho()
        {
            // Port 0 lets the system choose a free port, and the bound address is read from Urls
            // after the start.
            var echo = WebApplication.CreateBuilder(new[] { "--urls", "http://127.0.0.1:0" }).Build();
            echo.MapPost("/echo", async (HttpRequest r) => Results.Json(new { id = r.Headers["id"].ToString(), lang = r.Headers["lang"].ToString(), cache = r.Headers.CacheControl.ToString(), body = await new System.IO.StreamReader(r.Body).ReadToEndAsync() }));
            echo.MapGet("/broken", () => Results.StatusCode(500));
            await echo.StartAsync();
            return echo.Urls.First();
        }

        [Fact]
        public async Task RestClient_sends_the_user_language_and_json_and_reads_the_answer()
        {
            string url = await StartEcho();
            Preferences.Set("id", "7");
            Preferences.Set("lan", "en");

            // The optional last argument decides caching. The default call sends no Cache-Control
            // header, while false sends no-cache.
            var cached = await new RestClient().PostAsync<JObject>(url + "/echo", new { email = "a@b.example", rate = 4 });
            var fresh = await new RestClient().PostAsync<JObject>(url + "/echo", new { }, false);

            Assert.Equal("7", (string)cached["id"]);
            Assert.Equal("en", (string)cached["lang"]);
            Assert.Equal("", (string)cached["cache"]);
            Assert.Equal("no-cache", (string)fresh["cache"]);
            Assert.Equal(new JObject { ["email"] = "a@b.example", ["rate"] = 4 }, JObject.Parse((string)cached["body"]));
        }

        [Fact]
        public async Task RestClient_throws_on_a_failed_status_and_on_no_connection()
        {
            string url = await StartEcho();

            await Assert.ThrowsAsync<HttpRequestException>(() => new RestClient().GetAsync<JObject>(url + "/broken"));
            // Nothing is expected to listen on port 1 of the loopback address. A refused
            // connection must surface as the same exception type as a 500 answer.
            await Assert.ThrowsAsync<HttpRequestException>(() => new RestClient().GetAsync<JObject>("http://127.0.0.1:1/nothing"));
        }

        [Fact]
        public void The_mask_puts_its_spaces_between_the_typed_digits()
        {
            var entry = new Entry();
            entry.Behaviors.Add(new MaskedBehavior { Mask = "X   X   X   X   X   X" });

            // Six plain digits fill the mask's X slots with the spaces between them. A seventh
            // digit past the mask is dropped, and a partly filled value stays as typed.
            entry.Text = "123456";
            Assert.Equal("1   2   3   4   5   6", entry.Text);
            entry.Text = "1   2   3   4   5   67";
            Assert.Equal("1   2   3   4   5   6", entry.Text);
            entry.Text = "1   2";
            Assert.Equal("1   2", entry.Text);
        }

        [Fact]
        public void Model_values_that_screens_show()
        {
            // Month names depend on the culture, so English is set before the dates are formatted.
            CultureInfo.CurrentCulture = new CultureInfo("en");
            // An end date that is not a date is shown as given.
            var ev = new EventsModelData { start_date = "2027-02-12", end_date = "soon" };
            Assert.Equal("12 Feb, 2027 - soon", ev.eventDate);
            Assert.Equal("13 Feb, 2027 12:00", new SpeakerData { date = "2027-02-13", time = "12:00" }.dateTimeFormatted);
            // Package types match after trimming and ignoring case, and an unknown type gives an
            // empty image name.
            Assert.Equal(new[] { "gold.png", "platinum.png", "silver.png", "" },
                new[] { " Gold ", "PLATINUM", "silver", "bronze" }.Select(t => new SponsorData { type = t }.sponsorPackageImage));
        }
    }
}
