/*
 * Shows the selected event's map image, fetched from the API's assets, with layout direction
 * following the app's right-to-left setting.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CydeLor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExhiptionMap : ContentPage
    {

        public ExhiptionMap()
        {
            InitializeComponent();
            FlowDirection = App.RTL ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;


            // The id is appended straight after "map", so event 5 yields "assets/map5.png";
            // API_url needs its own trailing separator.
            var url = App.API_url + "assets/map" + EventsPage.selectedEventId + ".png";
            mapImage.Source = ImageSource.FromUri(new Uri(url));
        }
    } 
}
