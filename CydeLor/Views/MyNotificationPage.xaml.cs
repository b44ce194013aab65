/*
 * Lists the user's notifications, loading them from the server when the device reports internet
 * access and showing an alert instead when it does not.
 */
using CydeLor.Models;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Essentials = Xamarin.Essentials.Connectivity;
using CydeLor.Internet;
using Xamarin.Essentials;

namespace CydeLor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyNotificationPage : ContentPage
    {
        public MyNotificationPage()
        {
            // The client is created before getData can run, since the constructor calls getData
            // directly.
            _restClient = new RestClient();
            InitializeComponent();
            FlowDirection = App.RTL ? Xamarin.Forms.FlowDirection.RightToLeft : Xamarin.Forms.FlowDirection.LeftToRight;
            NetworkAccess _internetAccess = Essentials.NetworkAccess;
            if (_internetAccess == NetworkAccess.Internet)
            {
                // getData is async void and is not awaited, so the constructor finishes before the
                // list is filled.
                getData();
            }
            else
            {
                App.Current.MainPage.DisplayAlert("Internet connection", "No internet connection", "Ok");

            }



        }

        protected RestClient _restClient;
        private async void getData()
        {
            // The progress frame stays visible while the request is pending and is hidden once the
            // response arrives.
            FramProgress.IsVisible = true;
            String url = App.API_url + "/my_notification.php";
            MyNotoficationModel schudles = await _restClient.GetAsync<MyNotoficationModel>(url, isCache: false);
            FramProgress.IsVisible = false;
            // The list is bound to the response's data member.
            listView.ItemsSource = schudles.data;
            FramProgress.IsVisible = false;


        }
    }
}
