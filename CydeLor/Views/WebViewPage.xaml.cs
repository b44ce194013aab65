/*
 * Shows the given URL in a web view, with a progress frame visible until navigation completes.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CydeLor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WebViewPage : ContentPage
    {
        public WebViewPage(String url)
        {
            InitializeComponent();
            FramProgress.IsVisible = true;
            webView.Source = new UrlWebViewSource
            {
                Url = url
            };
            // Only the constructor shows the frame, so later navigations run without it.
            webView.Navigated += (sender, e) => FramProgress.IsVisible = false;
            // The top padding is 20 on iOS and 0 on Android and Windows Phone.
            Padding = new Thickness(10, Device.OnPlatform(20, 0, 0), 10, 5);
        }

    }
}
