/*
 * Splash screen that picks the app's first real page from stored preferences as soon as it
 * appears. It replaces Application.Current.MainPage with a new navigation stack, so the splash is
 * dropped and back navigation cannot return to it.
 */
using CydeLor.Internet;
using CydeLor.Views;
using Refit;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CydeLor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Splash : ContentPage
    {
        protected RestClient _restClient = new RestClient();
        public Splash()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            await gotoPage();
        }

        public async Task gotoPage()
        {
           
            // A missing key yields the default true, so a fresh install lands on ChangeLanguage,
            // passing 0.
            if (Preferences.Get("FirstTime", true))
            {

                Application.Current.MainPage = new NavigationPage(new ChangeLanguage(0));
        
            }
            else
            {
                // A missing "id" comes back as "", which is treated the same as a stored empty id:
                // the user is sent to log in.
                if (Preferences.Get("id", "").Equals(""))
                {

                    Application.Current.MainPage = new NavigationPage(new LoginPage());
                }
                else
                {
                    Application.Current.MainPage = new NavigationPage(new EventsPage())
                    {
                        BarBackgroundColor = (Color)Application.Current.Resources["PrimaryColor"],
                        BarTextColor = Color.White

                    };
                }

            }
        }
    }
}
