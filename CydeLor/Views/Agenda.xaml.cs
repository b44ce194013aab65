/*
 * Shows the agenda by loading the server's calendar page for the event id saved in preferences
 * into the web view, using "0" when no id is stored.
 */
using CydeLor.Internet;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CydeLor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Agenda : ContentPage
    {
        protected RestClient _restClient;

        public Agenda()
        {
            _restClient = new RestClient();
            InitializeComponent();

            // Mirrors the page layout when the app runs right-to-left.
            FlowDirection = (App.RTL ? FlowDirection.RightToLeft : FlowDirection.LeftToRight);

            FramProgress.IsVisible = true;

            string eventId = Preferences.Get("eventId", "0");

            var source = new UrlWebViewSource();
            // A stored id of "7" gives App.API_url + "calender.php?eventId=7".
            source.Url = App.API_url + "calender.php?eventId="+ eventId;
            webView.Source = source;

            FramProgress.IsVisible = false;

            // Top padding is 20 on iOS and 0 on the other platforms.
            Padding = new Thickness(10, Device.OnPlatform(20, 0, 0), 10, 5);
        }

        protected override void OnAppearing()
        {
        }
    }
}
