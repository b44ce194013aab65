/*
 * Lets the user pick English or Arabic, saves the choice under the "lan" preference, sets the
 * multilingual plugin's culture and the shared App.RTL flag, then replaces the app's root page.
 * The constructor's integer picks the destination: 0 or 3 lead to LoginPage, and any other value
 * leads to EventsPage.
 */
using System;
using System.Globalization;
using Plugin.Multilingual;
using Refit;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CydeLor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangeLanguage : ContentPage
    {
        int t;
        public ChangeLanguage(int t)
        {
            InitializeComponent();

            // Direction is read once here, so a later change to App.RTL does not flip this page.
            FlowDirection = App.RTL ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;

            this.t = t;
            NavigationPage.SetHasNavigationBar(this, false);
            btnArabic.Clicked += BtnArabic_Clicked;
            btnEnglish.Clicked += BtnEnglish_Clicked;

        }

        private void BtnEnglish_Clicked(object sender, EventArgs e)
        {
            Preferences.Set("lan", "en");
            CrossMultilingual.Current.CurrentCultureInfo = new CultureInfo("en");
            App.RTL = false;
            gotoPage();
        }

        private void BtnArabic_Clicked(object sender, EventArgs e)
        {
            Preferences.Set("lan", "ar");
            // The preference stores only "ar", while the culture set here is the Kuwait-specific
            // "ar-KW".
            CrossMultilingual.Current.CurrentCultureInfo = new CultureInfo("ar-KW");
            App.RTL = true;
            gotoPage();
        }

        private void gotoPage()
        {
            // Both buttons set this flag to false before the root page is replaced.
            Preferences.Set("FirstTime", false);
            if (t == 0)
            {
                Application.Current.MainPage = new NavigationPage(new LoginPage());

            }
            else if (t == 3)
            {
                Application.Current.MainPage = new NavigationPage(new LoginPage());

            }
            else
            {
                Application.Current.MainPage = new NavigationPage(new EventsPage());

            }
        }
    }
}
