/*
 * Runs the home screen. The constructor builds the layout, applies the app's text direction, fills
 * the event name and address from EventsPage, wires a tap command to each tile, social icon and
 * the address label, and starts one sponsor fetch. Each time the page appears, getData posts
 * device and version details to the settings endpoint and may send the user to a store page. Both
 * fetches go through the RestClient, show the progress overlay while waiting, and report any
 * thrown error, including a non-success status, with one connection alert.
 */
using CydeLor.Models;
using Xamarin.Forms;
using System;
using Xamarin.Forms.Xaml;
using Refit;
using CydeLor.Internet;
using System.Net.Http;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Plugin.Media;

namespace CydeLor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage
    {

        /// <summary>
        /// Created in the constructor before any fetch; the HttpClient behind it is shared across
        /// RestClient instances.
        /// </summary>
        protected RestClient _restClient;

        public HomePage()
        {
            _restClient = new RestClient();
            // Must come before the lines below, which read fields that InitializeComponent
            // assigns.
            InitializeComponent();
            // Overrides the right-to-left direction set inside InitializeComponent.
            FlowDirection = App.RTL ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;

            lEventName.Text = EventsPage.eventName;
            // Trim assumes EventsPage.address is non-null; a null value throws here and stops page
            // construction.
            lAddress.Text = EventsPage.address.Trim() + " (open map)";

            // Each command calls its handler with this and null; no handler reads its arguments.
            lAddress.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() => OpenMap_tap_Tapped(this, null))
            });
            fOffers.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() => Offers_tap_Tapped(this, null))
            });
            fMyBadge.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() => MyBadge_tap_Tapped(this, null))
            });
            fAgenda.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() => Agenda_tap_Tapped(this, null))
            });
            fSpeaker.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() => Speaker_tap_Tapped(this, null))
            });
            fExhibitor.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() => Exhibitor_tap_Tapped(this, null))
            });
            fMap.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() => Map_tap_Tapped(this, null))
            });

            lFacebook.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() => Facebook_tap_Tapped(this, null))
            });
            lInstagram.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() => Instagram_tap_Tapped(this, null))
            });
            lLinkedIn.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() => LinkedIn_tap_Tapped(this, null))
            });
            lYouTube.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() => YouTube_tap_Tapped(this, null))
            });
            lTicktok.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() => LTicktok_tap_Tapped(this, null))
            });

            // Not awaited: the async void method runs to its first await, and the constructor
            // returns while the request is pending.
            getSponsors();

        }
        private void Map_tap_Tapped(object sender, EventArgs e)
        {
            // This tile opens an in-app page, while the address label opens EventsPage.map in a
            // browser.
            Navigation.PushAsync(new ExhiptionMap { Title = AppResources.exhibition_map });
        }

        /// <summary>
        /// Runs on every appearance, so the version check repeats each time the user comes back to
        /// this page.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            getData();
        }


        /// <summary>
        /// The five social handlers each open a fixed profile page with SystemPreferred, which uses
        /// an in-app browser view where the platform offers one; failures are swallowed.
        /// </summary>
        private async void LTicktok_tap_Tapped(object sender, EventArgs e)
        {
            try
            {
                await Browser.OpenAsync(new Uri("https://www.tiktok.com/@seldetia.eg"), BrowserLaunchMode.SystemPreferred);

            }
            catch (Exception ex)
            {
                // An unexpected error occured. No browser may be installed on the device.
            }
        }
        private async void YouTube_tap_Tapped(object sender, EventArgs e)
        {
            try
            {
                await Browser.OpenAsync(new Uri("https://www.youtube.com/@seldetia-eg/videos"), BrowserLaunchMode.SystemPreferred);

            }
            catch (Exception ex)
            {
                // An unexpected error occured. No browser may be installed on the device.
            }
        }
        private async void LinkedIn_tap_Tapped(object sender, EventArgs e)
        {
            try
            {
                await Browser.OpenAsync(new Uri("https://www.linkedin.com/company/seldetia-eg/mycompany/"), BrowserLaunchMode.SystemPreferred);

            }
            catch (Exception ex)
            {
                // An unexpected error occured. No browser may be installed on the device.
            }
        }
        private async void Instagram_tap_Tapped(object sender, EventArgs e)
        {
            try
            {
                await Browser.OpenAsync(new Uri("https://www.instagram.com/seldetia.eg/"), BrowserLaunchMode.SystemPreferred);

            }
            catch (Exception ex)
            {
                // An unexpected error occured. No browser may be installed on the device.
            }
        }
        private async void Facebook_tap_Tapped(object sender, EventArgs e)
        {
            try
            {
                await Browser.OpenAsync(new Uri("https://www.facebook.com/seldetia.eg/"), BrowserLaunchMode.SystemPreferred);

            }
            catch (Exception ex)
            {
                // An unexpected error occured. No browser may be installed on the device.
            }
        }

        private async void OpenMap_tap_Tapped(object sender, EventArgs e)
        {
            try
            {
                // new Uri throws on an empty or malformed EventsPage.map, and that lands in the
                // same silent catch.
                await Browser.OpenAsync(new Uri(EventsPage.map), BrowserLaunchMode.SystemPreferred);

            }
            catch (Exception ex)
            {
                // An unexpected error occured. No browser may be installed on the device.
            }
        }
        private void News_tap_Tapped(object sender, EventArgs e)
        {
            Navigation.PushAsync(new NewsPage { Title = AppResources.news });
        }
        /// <summary>
        /// These pushes rely on HomePage being hosted in a NavigationPage; the returned tasks are
        /// not awaited.
        /// </summary>
        private void Exhibitor_tap_Tapped(object sender, EventArgs e)
        {
            Navigation.PushAsync(new GallaryPage { Title = AppResources.gallery });
        }
        private void Speaker_tap_Tapped(object sender, EventArgs e)
        {
            Navigation.PushAsync(new SpeakerPage { Title = AppResources.speakers });
        }
        private void Agenda_tap_Tapped(object sender, EventArgs e)
        {
            Navigation.PushAsync(new Agenda { Title = AppResources.agenda });
        }
        private void MyBadge_tap_Tapped(object sender, EventArgs e)
        {
            Navigation.PushAsync(new MyBadge { Title = AppResources.my_badge });
        }
        private void Offers_tap_Tapped(object sender, EventArgs e)
        {
            Navigation.PushAsync(new OffersPage { Title = AppResources.offers });
        }
           

        /// <summary>
        /// Shows the overlay, fetches sponsors for EventsPage.selectedEventId with caching allowed,
        /// and fills the carousel or shows the server's error.
        /// </summary>
        private async void getSponsors()
        {

            try
            {
                FramProgress.IsVisible = true;
                string url = App.API_url + "sponsors.php?event_id=" + EventsPage.selectedEventId;

                var response = await _restClient.GetAsync<SponsorModel>(url);
                FramProgress.IsVisible = false;
                // A null state throws here and is reported by the catch as a connection error.
                if (response.state.Equals("fail"))
                {

                    // Puts the first server error message into the overlay's text label.
                    lDataRespode.Text = response.error[0];

                }
                else
                {
                    MainCarouselView.ItemsSource = response.data;

                    // With no items no timer starts, so the modulo below never divides by zero.
                    if (response.data.Count > 0)
                    {
                        // Every 5 seconds the slide advances by one and wraps: with 3 items the
                        // positions go 0, 1, 2, 0.
                        Device.StartTimer(TimeSpan.FromSeconds(5), () =>
                        {
                            Element root = this;
                            // Walks up the Parent links; if the top is not the Application, the
                            // page has left the tree and returning false stops the timer.
                            while (root.Parent != null)
                            {
                                root = root.Parent;
                            }
                            if (!(root is Application))
                            {
                                return false;
                            }
                            // The count comes from this response, so it stays fixed for this timer
                            // even if ItemsSource changes later.
                            MainCarouselView.Position = (MainCarouselView.Position + 1) % response.data.Count;
                            return true;
                        });
                    }
                    FramProgress.IsVisible = false;

                }
            }
            catch (Exception ex)
            {
                // Any exception, including HttpRequestException from a non-2xx status or a JSON
                // error, hides the overlay and shows one alert.
                FramProgress.IsVisible = false;

                await Application.Current.MainPage.DisplayAlert("Intrenet", "Internet connection error ", "Ok");
            }
        }

        /// <summary>
        /// Posts this device's settings request and offers an update when the server reports a
        /// newer version.
        /// </summary>
        private async void getData()
        {
            try
            {
                FramProgress.IsVisible = true;

                // DeviceInfo.Platform.ToString gives names such as Android or iOS, which are sent
                // as device_type.
                string platform = DeviceInfo.Platform.ToString();
                // The body repeats the id and lang that RestClient also sends as headers; lang
                // defaults to ar here but to an empty string in the header.
                object data = new
                {
                    id = Preferences.Get("id", ""),
                    lang = Preferences.Get("lan", "ar"),
                    version_num = App.versionNum,
                    version_name = App.versionName,
                    device_type = platform
                };
                string url = App.API_url + "app_settings.php";
                var response = await _restClient.PostAsync<AppSettingsModel>(url, data);

                  // Every state except fail counts as success; a null state throws into the catch.
                  if (!response.state.Equals("fail"))
                  
                {
                    // Only a strictly newer version prompts: running 12 against server 13 prompts,
                    // while 13 against 13 does not.
                    if (App.versionNum < response.appVersionNum)
                    {
                        // The alert is awaited, so the store page opens only after the user taps
                        // Ok.
                        await Application.Current.MainPage.DisplayAlert(
                            "Update",
                            "Please update the app to enjoy the new features",
                            "Ok");

                        // iOS opens its store listing; every other platform, not just Android,
                        // opens the Android store listing.
                        if (Device.OS == TargetPlatform.iOS)
                        {
                            await Browser.OpenAsync(new Uri("https://apps.apple.com/eg/app/seldetia-inet/idAPP_STORE_ID"), BrowserLaunchMode.SystemPreferred);

                        }
                        else
                        {
                            await Browser.OpenAsync(new Uri("https://play.google.com/store/apps/details?id=PLAY_STORE_PACKAGE_ID"), BrowserLaunchMode.SystemPreferred);

                        }
                    }
                }

                // Reached both on success and on a fail state.
                FramProgress.IsVisible = false;

            }
            catch (Exception ex)
            {
                FramProgress.IsVisible = false;

                await Application.Current.MainPage.DisplayAlert("Intrenet", "Internet connection error ", "Ok");
            }
           
        }


    }
}
