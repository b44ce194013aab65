/*
 * First intro page: its layout follows the app's text direction, Next pushes the second intro page
 * onto the navigation stack, and Skip goes straight to login.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CydeLor.Views.IntroScreen
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Intro_1 : ContentPage
    {
        public Intro_1()
        {
            InitializeComponent();
            FlowDirection = App.RTL ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;

            btnNext.Clicked += BtnNext_Clicked;
            btnSkip.Clicked += BtnSkip_Clicked;
        }

        private void BtnSkip_Clicked(object sender, System.EventArgs e)
        {
            // Replacing MainPage drops the intro pages, so Back cannot return to them; login gets
            // its own NavigationPage.
            Xamarin.Forms.Application.Current.MainPage = new NavigationPage(new LoginPage());
        }

        private void BtnNext_Clicked(object sender, System.EventArgs e)
        {
            // The push is not awaited and needs this page hosted in a NavigationPage.
            Navigation.PushAsync(new Intro_2());
        }
    }
}
