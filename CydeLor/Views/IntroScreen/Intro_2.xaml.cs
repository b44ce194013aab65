/*
 * Second intro page: mirrors layout when the app's RTL flag is set, then either pushes the third
 * intro page or skips straight to login.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CydeLor.Views.IntroScreen
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Intro_2 : ContentPage
    {
        public Intro_2()
        {
            InitializeComponent();

            FlowDirection = App.RTL ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;

            btnNext.Clicked += BtnNext_Clicked;

            btnSkip.Clicked += BtnSkip_Clicked;

        }

        private void BtnSkip_Clicked(object sender, EventArgs e)
        {
            // Replacing the root page drops the intro stack, so Back cannot return to these
            // screens.
            Application.Current.MainPage = new NavigationPage(new LoginPage());
        }

        private void BtnNext_Clicked(object sender, EventArgs e)
        {
            // Pushing needs this page to sit inside a NavigationPage, and the task is not awaited.
            Navigation.PushAsync(new Intro_3());
        }
    }
}
