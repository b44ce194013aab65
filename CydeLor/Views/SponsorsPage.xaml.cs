/*
 * Each time the page appears, it requests the sponsors of the selected event from the API and
 * binds the result to a list view, showing a progress frame while waiting. Errors the server
 * reports are shown in a label, and thrown exceptions raise an alert.
 */
namespace CydeLor.Views {
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    [XamlCompilationAttribute(XamlCompilationOptions.Compile)]
    public partial class SponsorsPage : global::Xamarin.Forms.ContentPage {
        
        protected CydeLor.Internet.RestClient _restClient = new CydeLor.Internet.RestClient();
        
        public SponsorsPage() {
            this.InitializeComponent();
        }
        
        protected override void OnAppearing() {
            getData();
        }
        
        /// <summary>
        /// This is async void so OnAppearing can start it without waiting, so every exception has
        /// to be caught in here.
        /// </summary>
        private async void getData() {
            try {
                this.FramProgress.IsVisible = true;
                // For event id 5 this builds App.API_url followed by "sponsors.php?event_id=5".
                string url = App.API_url + "sponsors.php?event_id=" + EventsPage.selectedEventId;
                CydeLor.Models.SponsorModel result = await _restClient.GetAsync<CydeLor.Models.SponsorModel>(url, false);
                this.FramProgress.IsVisible = false;
                if (result.state.Equals("fail")) {
                    // Only the first error message is shown, and the list is left unchanged.
                    this.lDataRespode.Text = result.error[0];
                    return;
                }
                this.listView.ItemsSource = result.data;
                this.FramProgress.IsVisible = false;
            }
            catch (System.Exception ex) {
                this.FramProgress.IsVisible = false;
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Intrenet", "Internet connection error " , "Ok" );
            }
        }
    }
}
