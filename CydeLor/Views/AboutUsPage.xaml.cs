/*
 * Shows the about text for the app: the constructor sets layout direction from App.RTL and shows
 * the version, then starts getData. getData fetches the about record, fills lbAbout with Arabic or
 * English text, and falls back to an alert on any failure.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CydeLor.Internet;
using CydeLor.Helpers;
using CydeLor.Models;

namespace CydeLor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutUsPage : ContentPage
    {
        protected RestClient _restClient;
        public AboutUsPage()
        {
             _restClient = new RestClient();
            InitializeComponent();
            FlowDirection = App.RTL ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            lVersionName.Text = App.versionName;
            // getData is async void, so the constructor returns before the fetch completes.
            getData();         

        }




        async void getData()
        {
            try
            {

                FramProgress.IsVisible = true;
                var data = await _restClient.GetAsync<About_us_model>(App.API_url + "/about.php", false);
                FramProgress.IsVisible = false;
                // Only data[0] is read; an empty list throws, so the catch block shows the
                // connection alert.
                if (App.RTL)
                {
                    lbAbout.Text = data.data[0].about_ar;

                }
                else
                {
                    lbAbout.Text = data.data[0].about_en;


                }



            }
            catch (Exception x)
            {
                FramProgress.IsVisible = false;
                await Application.Current.MainPage.DisplayAlert("Intrenet",
                                       "Internet connection error ", "Ok");
            }

        }


    }
}
