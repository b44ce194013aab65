/*
 * Shows the offers for the currently selected event in a list and opens a tapped offer's link in
 * the device browser. The constructor sets the layout direction, then starts the fetch only when
 * internet access is reported, otherwise it shows an alert.
 */
using CydeLor.Helpers;
using CydeLor.Internet;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CydeLor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OffersPage : ContentPage
    {
        protected RestClient _restClient;
        public OffersPage()
        {
            _restClient = new RestClient();
            InitializeComponent();
            FlowDirection = App.RTL ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;

            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                // getData returns at its first await, so the constructor finishes while the
                // request is still running.
                getData();
            }
            else
            {
                Application.Current.MainPage.DisplayAlert("Internet connection", "No internet connection", "Ok");
            }

            listView.ItemTapped += ListView_ItemTapped;
        }
        private async void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            string Url = (e.Item as Models.NewsDataModel).link;
            if (!String.IsNullOrEmpty(Url))
            {
                try
                {
                    // Any exception from opening the link is caught and ignored, so the page stays
                    // as it is.
                    await Browser.OpenAsync(Url);
                }
                catch (Exception)
                {
                }
            }
        }
        private async void getData()
        {
            FramProgress.IsVisible = true;
            // For example, a selectedEventId of 5 requests API_url followed by
            // "/offers.php?event_id=5".
            string url = App.API_url + "/offers.php?event_id=" + EventsPage.selectedEventId;
            var result = await _restClient.GetAsync<Models.NewsModel>(url, false);
            FramProgress.IsVisible = false;
            listView.ItemsSource = result.data;
            FramProgress.IsVisible = false;
        }
    }
}
