/*
 * Shows the exhibitor list for the event chosen on EventsPage by fetching it from the API each
 * time the page appears and binding it to the list view, with a progress frame shown meanwhile. A
 * "fail" state shows the first error text, and any exception shows an internet error alert.
 */
using CydeLor.Helpers;
using CydeLor.Internet;
using CydeLor.Models;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CydeLor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExhibitorPage : ContentPage
    {
        protected RestClient _restClient = new RestClient();
        public ExhibitorPage()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Reloads the list every time the page is shown, not just on first creation.
        /// </summary>
        protected override void OnAppearing()
        {
            getData();
        }

        private async void getData()
        {
            try
            {
                FramProgress.IsVisible = true;
                // The event id comes from static state on EventsPage, so it must be set before
                // this page appears.
                var URL = App.API_url + "exhibitors.php?event_id=" + EventsPage.selectedEventId;
                var service = await _restClient.GetAsync<SponsorModel>(URL, false);
                FramProgress.IsVisible = false;
                if (service.state.Equals("fail"))
                {
                    lDataRespode.Text = service.error[0];
                    return;
                }

                listView.ItemsSource = service.data;
                FramProgress.IsVisible = false;
            }
            catch (Exception ex)
            {
                FramProgress.IsVisible = false;
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Intrenet", "Internet connection error " , "Ok");
            }

        }

    }
}
