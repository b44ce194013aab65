/*
 * Sets up the app's flyout menu shell, showing the saved user's email, name and photo and linking
 * each menu entry to a handler. The constructor reads stored values from Preferences, puts the
 * home page in the detail area and attaches one tap recognizer per menu control. Most handlers
 * push a titled page through this page's Navigation. The events and logout entries instead replace
 * the application's main page, which drops this menu and anything pushed from it. Social links
 * open in the system browser, and any failure there is ignored.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CydeLor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    
    public partial class MasterPage : FlyoutPage
    {
        /// <summary>
        /// Nothing else in this class reads Preferences, so the labels and photo reflect the values
        /// present when this instance was built.
        /// </summary>
        public MasterPage()
        {
            InitializeComponent();
            // When App.RTL is true, the layout of this page and its child views is mirrored.
            FlowDirection = App.RTL ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            // This hides the bar of an enclosing NavigationPage for this page only. The detail
            // area gets its own NavigationPage and bar on the next line.
            NavigationPage.SetHasNavigationBar(this, false);
            Detail = new NavigationPage(new HomePage());
            // A missing key falls back to an empty string, so a user with nothing stored sees
            // blank labels rather than null.
            lEmail.Text = Preferences.Get("email", "");
            lName.Text = Preferences.Get("name", "");

            // new Uri throws on an empty string, so the photo is loaded only when an image value
            // was saved. Otherwise ImgUser keeps the source set in the XAML.
            if (!Preferences.Get("image", "").Equals(""))
            {
                ImgUser.Source = ImageSource.FromUri(new Uri(Preferences.Get("image", "")));
            }


            // Every menu entry below is wired the same way. A new recognizer is created, its
            // Tapped event is routed to the matching handler, and it is attached to the control
            // declared in the XAML.
            TapGestureRecognizer Logout = new TapGestureRecognizer();
            Logout.Tapped += BtnLougout_Clicke;
            btnLogout.GestureRecognizers.Add(Logout);


            TapGestureRecognizer Rate = new TapGestureRecognizer();
            Rate.Tapped += BtnRate_Clicked;
            btnRate.GestureRecognizers.Add(Rate);

            TapGestureRecognizer ChangeLanguage = new TapGestureRecognizer();
            ChangeLanguage.Tapped += BtnChangeLanguage_Clicked;
            btnChangeLanguage.GestureRecognizers.Add(ChangeLanguage);

            TapGestureRecognizer AboutUstap = new TapGestureRecognizer();
            AboutUstap.Tapped += AboutUs_tap_Tapped;
            btnAboutUs.GestureRecognizers.Add(AboutUstap);

            TapGestureRecognizer HelpCenter = new TapGestureRecognizer();
            HelpCenter.Tapped += HelpCenter_tap_Tapped;
            btnHelpCenter.GestureRecognizers.Add(HelpCenter);

            TapGestureRecognizer imgEdit = new TapGestureRecognizer();
            imgEdit.Tapped += Img_edit_tap_Tapped;
            img_edit.GestureRecognizers.Add(imgEdit);

            TapGestureRecognizer FutureEvents = new TapGestureRecognizer();
            FutureEvents.Tapped += FutureEvents_tap_Tapped;
            btnFutureEvents.GestureRecognizers.Add(FutureEvents);

            TapGestureRecognizer sponsors = new TapGestureRecognizer();
            sponsors.Tapped += Sponsors_tap_Tapped;
            btnSponsor.GestureRecognizers.Add(sponsors);
            
            TapGestureRecognizer notification = new TapGestureRecognizer();
            notification.Tapped += Notification_tap_Tapped;
            btnNotifications.GestureRecognizers.Add(notification);

            TapGestureRecognizer news = new TapGestureRecognizer();
            news.Tapped += News_tap_Tapped;
            btnNews.GestureRecognizers.Add(news);

            TapGestureRecognizer Facebook = new TapGestureRecognizer();
            Facebook.Tapped += Facebook_tap_Tapped;
            lFacebook.GestureRecognizers.Add(Facebook);

            TapGestureRecognizer Instagram = new TapGestureRecognizer();
            Instagram.Tapped += Instagram_tap_Tapped;
            lInstagram.GestureRecognizers.Add(Instagram);

            TapGestureRecognizer LinkedIn = new TapGestureRecognizer();
            LinkedIn.Tapped += LinkedIn_tap_Tapped;
            lLinkedIn.GestureRecognizers.Add(LinkedIn);

            TapGestureRecognizer YouTube = new TapGestureRecognizer();
            YouTube.Tapped += YouTube_tap_Tapped;
            lYouTube.GestureRecognizers.Add(YouTube);
            TapGestureRecognizer lTiktok = new TapGestureRecognizer();
            lTiktok.Tapped += LTicktok_tap_Tapped;
            lTicktok.GestureRecognizers.Add(lTiktok);
        }

        

        

        /// <summary>
        /// Navigation belongs to this flyout page, not to the detail's NavigationPage, so pages are
        /// pushed onto whatever stack holds this page. The title comes from the localized
        /// AppResources strings.
        /// </summary>
        void News_tap_Tapped(object sender, EventArgs e)
        {
            Navigation.PushAsync(new NewsPage
            {
                Title = AppResources.news
            });
        }

        void Notification_tap_Tapped(object sender, EventArgs e)
        {
            Navigation.PushAsync(new MyNotificationPage
            {
                Title = AppResources.Notifications
            });
        }

        void Sponsors_tap_Tapped(object sender, EventArgs e)
        {
            Navigation.PushAsync(new SponsorsPage
            {
                Title = AppResources.sponsors
            });
        }

        /// <summary>
        /// Setting a new root discards this flyout, its detail stack and any pushed pages. Coming
        /// back to the menu needs a new MasterPage. The cast expects the "PrimaryColor" resource to
        /// exist and to hold a Color.
        /// </summary>
        void FutureEvents_tap_Tapped(object sender, EventArgs e)
        {
            Application.Current.MainPage = new NavigationPage(new EventsPage())
            {
                BarBackgroundColor = (Color)Application.Current.Resources["PrimaryColor"],
                BarTextColor = Color.White,
            };
        }

        void AboutUs_tap_Tapped(object sender, EventArgs e)
        {
            // WebViewPage is given the address of the web page it should show.
            Navigation.PushAsync(new WebViewPage("https://sampleorg.example/about-us/")
            {
                Title = AppResources.about_us
            });
        }

        void HelpCenter_tap_Tapped(object sender, EventArgs e)
        {
            Navigation.PushAsync(new WebViewPage("https://sampleorg.example/contact/")
            {
                Title = AppResources.help_center
            });
        }

     

        void BtnChangeLanguage_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new ChangeLanguage(1)
            {
                Title = AppResources.change_lan
            });
        }

        /// <summary>
        /// Edits made on this page do not update lName, lEmail or ImgUser here, because only the
        /// constructor sets them.
        /// </summary>
        void Img_edit_tap_Tapped(object sender, EventArgs e)
        {
            Navigation.PushAsync(new ProfileEditPage
            {
                Title = AppResources.update_data
            });
        }

       

        /// <summary>
        /// An exception that leaves an async void handler cannot be caught by the code that raised
        /// the event and usually ends the app. The catch keeps a failed browser launch silent
        /// instead.
        /// </summary>
        async void LTicktok_tap_Tapped(object sender, System.EventArgs e)
        {
            try
            {
                await Browser.OpenAsync("https://www.tiktok.com/@sampleorg");
            }
            catch (Exception ex)
            {
                // An unexpected error occured. No browser may be installed on the device.
            }
        }

        async void YouTube_tap_Tapped(object sender, System.EventArgs e)
        {
            try
            {
                // This uses the same pattern as the handler above: open the channel page and
                // ignore any failure.
                await Browser.OpenAsync("https://www.youtube.com/@sampleorg/videos");
            }
            catch (Exception ex)
            {
                // An unexpected error occured. No browser may be installed on the device.
            }
        }

        async void LinkedIn_tap_Tapped(object sender, System.EventArgs e)
        {
            try
            {
                await Browser.OpenAsync("https://www.linkedin.com/company/sampleorg/mycompany/");
            }
            catch (Exception ex)
            {
                // An unexpected error occured. No browser may be installed on the device.
            }
        }

        async void Instagram_tap_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Browser.OpenAsync is awaited inside the try, so errors thrown while opening are
                // caught there too.
                await Browser.OpenAsync("https://www.instagram.com/sampleorg/");
            }
            catch (Exception ex)
            {
                // An unexpected error occured. No browser may be installed on the device.
            }
        }

        async void Facebook_tap_Tapped(object sender, EventArgs e)
        {
            try
            {
                await Browser.OpenAsync("https://www.facebook.com/sampleorg/");
            }
            catch (Exception ex)
            {
                // An unexpected error occured. No browser may be installed on the device.
            }
        }

        void BtnRate_Clicked(object sender, EventArgs e)
        {
            // The page is pushed like the other menu pages, with its title taken from
            // AppResources.
            Navigation.PushAsync(new RateAppPage("0")
            {
                Title = AppResources.rate_app
            });
        }

        /// <summary>
        /// Logging out only blanks the stored id. The email, name and image entries stay in
        /// Preferences. The login page then becomes the new root inside a fresh NavigationPage,
        /// which drops this flyout and its stacks.
        /// </summary>
        void BtnLougout_Clicke(object sender, EventArgs e)
        {
            Preferences.Set("id", "");
            App.Current.MainPage = new NavigationPage(new LoginPage());
        }
    }
}
