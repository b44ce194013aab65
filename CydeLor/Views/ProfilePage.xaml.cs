/*
 * Shows the signed-in user's profile from stored preferences and makes several page elements into
 * tap targets that open other pages. The constructor sets the layout direction from App.RTL, fills
 * in the email, name and photo from Preferences, then attaches one TapGestureRecognizer per
 * element. Each handler but logout pushes a titled page onto the current navigation stack. Logout
 * clears the stored id and swaps the app's root page for a login page.
 */
using System;
using CydeLor;
using CydeLor.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace CydeLor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfilePage : ContentPage
    {
        public ProfilePage()
        {
            InitializeComponent();

        
            // Mirrors the page layout when the app-wide RTL flag is set; child elements inherit
            // this unless they set their own direction.
            FlowDirection = App.RTL ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;

            lEmail.Text = Preferences.Get("email", "");
            lName.Text = Preferences.Get("name", "");
            // An empty or missing image preference leaves ImgUser.Source unchanged; a non-empty
            // value must be an absolute URI or the Uri constructor throws during page
            // construction.
            if(!Preferences.Get("image", "").Equals(""))
            {
                ImgUser.Source = ImageSource.FromUri(new Uri(Preferences.Get("image", "")));
            }
            var logout_tap = new TapGestureRecognizer();
            logout_tap.Tapped += BtnLougout_Clicke;
            btnLogout.GestureRecognizers.Add(logout_tap);

            var rate_tap = new TapGestureRecognizer();
            rate_tap.Tapped += BtnRate_Clicked;
            btnRate.GestureRecognizers.Add(rate_tap);

            var change_lan_tap = new TapGestureRecognizer();
            change_lan_tap.Tapped += BtnChangeLanguage_Clicked;
            btnChangeLanguage.GestureRecognizers.Add(change_lan_tap);

            var about_tap = new TapGestureRecognizer();
            about_tap.Tapped += AboutUs_tap_Tapped;
            btnAboutUs.GestureRecognizers.Add(about_tap);

            var help_tap = new TapGestureRecognizer();
            help_tap.Tapped += HelpCenter_tap_Tapped;
            btnHelpCenter.GestureRecognizers.Add(help_tap);

            var edit_tap = new TapGestureRecognizer();
            edit_tap.Tapped += Img_edit_tap_Tapped;
            img_edit.GestureRecognizers.Add(edit_tap);
        }

        private void AboutUs_tap_Tapped(object sender, EventArgs e)
        {
            // PushAsync is not awaited, so the handler returns before the new page is shown.
            Navigation.PushAsync(new WebViewPage("https://company.example/about-us/") { Title = AppResources.about_us });
        }

        private void HelpCenter_tap_Tapped(object sender, EventArgs e)
        {
            Navigation.PushAsync(new WebViewPage("https://company.example/contact/") { Title = AppResources.help_center });
        }

        private void BtnChangeLanguage_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new ChangeLanguage(1) { Title = AppResources.change_lan }) ;
        }

        private void Img_edit_tap_Tapped(object sender, EventArgs e)
        {
            Navigation.PushAsync(new ProfileEditPage() { Title = AppResources.update_data });

        }
        private void BtnRate_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new RateAppPage("0") { Title = AppResources.rate_app });

        }
        private void BtnLougout_Clicke(object sender, EventArgs e)
        {
            // Only the id is blanked; email, name and image stay in Preferences. Replacing
            // MainPage drops the whole navigation stack, so Back cannot return to this page.
            Preferences.Set("id", "");
            Application.Current.MainPage = new NavigationPage(new LoginPage());
        }

    }
}
