/*
 * Loads gallery data from the server and shows it in a carousel. The constructor builds the page
 * and starts the fetch without waiting for it. The fetch shows a progress frame, then puts either
 * the first error message in a label or the returned data into the carousel.
 */
using System;
using CydeLor.Internet;
using CydeLor.Models;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CydeLor.Views
{
    public partial class GallaryPage : ContentPage
    {
        protected RestClient _restClient;

        public GallaryPage()
        {
            _restClient = new RestClient();
            // InitializeComponent must run before getGallery, because the fetch uses FramProgress,
            // lDataRespode and MainCarouselView.
            InitializeComponent();
            FlowDirection = App.RTL ? FlowDirection.RightToLeft: FlowDirection.LeftToRight;
            getGallery();
        }

        /// <summary>
        /// This runs as async void, so every exception must be caught inside it, because a caller
        /// cannot catch them.
        /// </summary>
        async void getGallery() {
            try
            {
                FramProgress.IsVisible = true;
                var URL = App.API_url + "gallery.php";
                GalleryModel result = await _restClient.GetAsync<GalleryModel>(URL, false);
                FramProgress.IsVisible = false;
                if (result.state.Equals("fail"))
                {
                    lDataRespode.Text = result.error[0];
                }
                else {
                    MainCarouselView.ItemsSource = result.data;

                    FramProgress.IsVisible = false;

                }
            }
            catch (Exception e)
            {
                FramProgress.IsVisible = false;
                await Application.Current.MainPage.DisplayAlert("Intrenet", "Internet connection error ", "Ok");
            }

        }
       
    }
}
