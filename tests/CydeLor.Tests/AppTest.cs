using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AndroidHost;
using ApiServer;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CydeLor.Tests
{
    /// <summary>
    /// Each test is a phone with fresh preferences, running the app on the host's device against
    /// one API stand-in in this process. Forms' state is global, so tests run one at a time.
    /// </summary>
    public abstract class AppTest : IDisposable
    {
        protected static readonly ApiStore Server = ApiStore.Load(Path.Combine(AppContext.BaseDirectory, "data.json"));
        protected static readonly string ApiUrl;
        private static readonly TextWriter ConsoleOut = System.Console.Out;
        protected readonly DeviceHost Device = new DeviceHost(TextWriter.Null);
        protected readonly StringWriter ConsoleText = new StringWriter();

        static AppTest()
        {
            var app = ApiServer.Program.Build(new[] { "--urls", "http://127.0.0.1:0" }, Server);
            app.StartAsync().Wait();
            Environment.SetEnvironmentVariable("CYDELOR_BASE_URL", app.Urls.First() + "/");
            ApiUrl = app.Urls.First() + "/system/api/v1/users/";
        }

        protected AppTest()
        {
            Environment.SetEnvironmentVariable("CYDELOR_PREFERENCES", Path.Combine(Path.GetTempPath(), "cydelor-test-" + Guid.NewGuid() + ".json"));
            Environment.SetEnvironmentVariable("CYDELOR_OFFLINE", null);
            Environment.SetEnvironmentVariable("CYDELOR_PHOTO", null);
            System.Console.SetOut(ConsoleText);
            var visitor = Server.FindUser("1");
            visitor.events = new List<string> { "1" };
            visitor.notifications.Clear();
        }

        public void Dispose()
        {
            System.Console.SetOut(ConsoleOut);
            File.Delete(Environment.GetEnvironmentVariable("CYDELOR_PREFERENCES"));
        }

        /// <summary>
        /// Types each line as the user would and gives back the last screen.
        /// </summary>
        protected string Do(params string[] lines)
        {
            foreach (string line in lines)
            {
                Device.Command(line);
            }
            return Device.Screen;
        }

        /// <summary>
        /// A phone on which the seeded visitor (registered at event 1) signed in earlier in English.
        /// </summary>
        protected string StartSignedIn(string language = "en")
        {
            Preferences.Set("lan", language);
            Preferences.Set("FirstTime", false);
            var user = Server.FindUser("1");
            Preferences.Set("id", user.id);
            Preferences.Set("code", user.code);
            Preferences.Set("email", user.email);
            Preferences.Set("name", user.name);
            Preferences.Set("image", user.image);
            Device.Start();
            return Device.Screen;
        }

        protected string OpenEventHome()
        {
            StartSignedIn();
            return Do("item listView 0");
        }

        protected string LastMailTo(string email)
        {
            return Server.Outbox.Last(m => m.Email == email).Code;
        }

        protected T View<T>(string name) where T : Element
        {
            return Device.TopPage.FindByName<T>(name);
        }
    }
}
