/*
 * Loads a news list for the selected event and opens a tapped item's link in the browser. The
 * constructor fetches only when internet access is reported, otherwise it shows an alert. The
 * fetch shows the progress frame during the request, then binds the response's data to the list.
 */
#pragma warning disable RECS0165 // Asynchronous methods should return a Task instead of void
#pragma warning disable RECS0108 // Warns about static fields in generic types

namespace CydeLor.Views {
	using System;
	using System.Threading.Tasks;
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;
	using Xamarin.Forms.Internals;
	
	
	[XamlCompilationAttribute(XamlCompilationOptions.Compile)]
	public partial class NewsPage : global::Xamarin.Forms.ContentPage {
		
		protected CydeLor.Internet.RestClient _restClient;

		public NewsPage() {
			// The client must exist before the constructor calls getData, which uses it.
			this._restClient = new CydeLor.Internet.RestClient();
			this.InitializeComponent();
			this.FlowDirection = App.RTL ? global::Xamarin.Forms.FlowDirection.RightToLeft : global::Xamarin.Forms.FlowDirection.LeftToRight;
			if (Xamarin.Essentials.Connectivity.NetworkAccess == Xamarin.Essentials.NetworkAccess.Internet)
			{
				// Not awaited, so the constructor returns while the request is still running.
				getData();
			}
			else
			{
				Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Internet connection", "No internet connection", "Ok");
			}

			listView.ItemTapped += ListView_ItemTapped;
		}

		private async void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
		{
			var model = e.Item as Models.NewsDataModel;
			var url = model.link;
			if (!string.IsNullOrEmpty(url))
			{
				// Any error from opening the browser is swallowed, so the tap leaves the page as
				// it was.
				try { await Xamarin.Essentials.Browser.OpenAsync(url); } catch (Exception) { }

			}
		}

		async void getData()
		{
			FramProgress.IsVisible = true;

			// With selectedEventId 7 the request goes to API_url followed by
			// "/news.php?event_id=7".
			var url = App.API_url + "/news.php?event_id=" + EventsPage.selectedEventId;

			var apiRespose = await _restClient.GetAsync<Models.NewsModel>(url,false);
			FramProgress.IsVisible = false;


			listView.ItemsSource = apiRespose.data;
			FramProgress.IsVisible = false;
		}
	}
}
