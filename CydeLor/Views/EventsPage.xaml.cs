/*
 * Shows a list of events fetched from the server and lets the user open one. When the page is
 * built, it loads the list if the device reports internet access. Tapping an event stores its id,
 * name, map and address in static fields and stores the id in Preferences. If the user is already
 * registered, the app goes straight to the master page. Otherwise the user is asked to register,
 * and on success the app moves on the same way.
 */
using System;
using CydeLor.Internet;
using Newtonsoft.Json;
using CydeLor.Models;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace CydeLor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EventsPage : ContentPage
    {
        protected RestClient _restClient;
        /// <summary>
        /// These static fields keep the chosen event's details after this page is replaced as the
        /// main page. The id stays "0" until an item is tapped.
        /// </summary>
        public static string selectedEventId = "0";
        public static string eventName = "";
        public static string address = "";
        public static string map = "";

        public EventsPage()
        {
            
            _restClient = new RestClient();
            InitializeComponent();
            FlowDirection = App.RTL ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            
            var tapGesture = new TapGestureRecognizer();
            tapGesture.Tapped += MyBadge_tap_Tapped;
            fMyBadge.GestureRecognizers.Add(tapGesture);
            // The list only loads when connectivity reports internet. Otherwise an alert is shown
            // and the list stays empty.
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {

                getData();
            }
            else
            {
                Application.Current.MainPage.DisplayAlert("Internet connection", "No internet connection", "Ok");
            }
            listView.ItemTapped += ListView_ItemTapped;
        }


        private void MyBadge_tap_Tapped(object sender, EventArgs e)
        {
            Navigation.PushAsync(new MyBadge { Title = AppResources.my_badge });
        }

        private async void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var item = e.Item as EventsModelData;
            selectedEventId = item.id;
            // The event id is also saved under the "eventId" key, so it outlives the static field.
            Preferences.Set("eventId", selectedEventId);
            eventName = item.name;
            map = item.map;
            address = item.location_address;
            // Registered users skip the prompt. A new navigation root replaces the whole stack, so
            // Back cannot return to this page.
            if (item.isRegistered)
            {
                Application.Current.MainPage = new NavigationPage(new MasterPage { }) { BarBackgroundColor = (Color)Application.Current.Resources["PrimaryColor"], BarTextColor = Color.White };
            }        
            else
            {
                // Only "ok" triggers registration. After Cancel the user stays on this page,
                // though the selection fields are already updated.
                bool answer = await DisplayAlert("You are not registered", "Do you want to register to attend the exhibition?", "ok", "Cancel");
                if (answer)
                    registerAtEvent(selectedEventId);
            }

        }
        private async void getData()
        {
            try
            {
                FramProgress.IsVisible = true;
                string API_url = App.API_url + "getEvents.php";

                // Any failure in the request or its deserialization ends in the catch block, which
                // reports it as a connection problem.
                var response = await _restClient.GetAsync<EventsModel>(API_url);
                FramProgress.IsVisible = false;
                listView.ItemsSource = response.data;
                FramProgress.IsVisible = false;



            }
            catch (Exception)
            {
                FramProgress.IsVisible = false;
                Application.Current.MainPage.DisplayAlert("Internet connection", "No internet connection", "Ok");
            }
        }



        private async void registerAtEvent(string eventId)
        {
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                FramProgress.IsVisible = true;
                // The request body uses selectedEventId, which the tap handler sets just before
                // calling this method.
                var values = new
                { 
                    eventId = selectedEventId
                };


                var response = await _restClient.PostAsync<LoginModel>(App.API_url + "registerAtEvent.php", values);
                FramProgress.IsVisible = false;
                
                // Any state other than "success" counts as failure. The first server error is
                // shown, or generic text if the error list is empty.
                if (!response.state.Equals("success"))
                {
                    await DisplayAlert("Error", response.error.Count > 0 ? response.error[0] : "Connection error", "OK");
                    return;

                }
                else
                {
                    Application.Current.MainPage = new NavigationPage(new MasterPage { })
                    {
                        BarBackgroundColor = (Color)Application.Current.Resources["PrimaryColor"],
                        BarTextColor = Color.White
                    };
                }

            }
            else
            {
               await Application.Current.MainPage.DisplayAlert("Internet connection", "No internet connection", "Ok");
            }
        }

    }
}
