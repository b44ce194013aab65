/*
 * Final intro screen: its Next and Skip buttons both run one handler, which replaces the app's
 * main page with a NavigationPage rooted at LoginPage.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CydeLor.Views.IntroScreen
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Intro_3 : ContentPage
    {
        public Intro_3()
        {
            InitializeComponent();

            FlowDirection = App.RTL ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;

            btnNext.Clicked += BtnSkip_Clicked;

            btnSkip.Clicked += BtnSkip_Clicked;
        }

        private void BtnSkip_Clicked(object sender, EventArgs e)
        {
            // Replacing MainPage discards the intro pages, so back navigation cannot return to
            // them.
            Application.Current.MainPage = new NavigationPage(new LoginPage());
        }
    }
}
