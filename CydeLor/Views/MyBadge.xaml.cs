/*
 * Builds a badge page from values stored in Xamarin.Essentials Preferences, filling labels, an
 * optional user image and a QR code.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CydeLor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyBadge : ContentPage
    {
        public MyBadge()
        {
            InitializeComponent();

            FlowDirection = App.RTL ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            lEmail.Text = Preferences.Get("email", "");
            lName.Text = Preferences.Get("name", "");
            lCode.Text = Preferences.Get("code", "");
            // The image is set only when a non-empty string is stored, because new Uri on an empty
            // string throws.
            if(!Preferences.Get("image","").Equals(""))
            {
                ImgUser.Source = ImageSource.FromUri(new Uri(Preferences.Get("image", "")));
            }

            // The QR code encodes the same stored code that lCode displays.
            QRView.BarcodeValue = Preferences.Get("code", "");

        }
    }
}
