/*
 * Shows the speakers of the chosen event: each time the page appears it builds a URL from
 * App.API_url and EventsPage.selectedEventId, fetches a SpeakersModel through RestClient, then
 * shows either the first error text or the speaker list.
 */
using System;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CydeLor.Internet;
using CydeLor.Models;


namespace CydeLor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SpeakerPage : ContentPage
    {

        // rest api
        protected RestClient _restClient = new RestClient();

        public SpeakerPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs on every appearance, so coming back to the page reloads the list.
        /// </summary>
        protected override void OnAppearing()
        {
            getData();
        }


        /// <summary>
        /// The try block keeps request or parse failures inside this async void method, which
        /// OnAppearing does not await.
        /// </summary>
        private async void getData()
        {
            try
            {
                FramProgress.IsVisible = true;
                var url = App.API_url+"speakers_list.php?event_id="+EventsPage.selectedEventId;

                SpeakersModel speakersModel = await _restClient.GetAsync<SpeakersModel>(url, false);
                FramProgress.IsVisible = false;

                //check data

                if (speakersModel.state.Equals("fail"))
                {
                    // Only the first error message is shown, and the list keeps its earlier items.
                    lDataRespode.Text = speakersModel.error[0];
                    return;
                }


                //set speakers list
                 FramProgress.IsVisible = false;
                listView.ItemsSource = speakersModel.data;



                FramProgress.IsVisible = false;
            }
            catch (Exception ex)
            {
                FramProgress.IsVisible = false;
                // Any exception, including a null model, ends here with the same connection alert.
                await App.Current.MainPage.DisplayAlert("Intrenet", "Internet connection error ", "Ok");
            }

        }
    }
}
