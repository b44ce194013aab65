/*
 * Collects a one-to-five star rating and a text comment, then posts them with the stored user id
 * and the page's order id to the server's rateApp.php endpoint. Each star handler sets the shared
 * numRate field and lights that many star images from the left. The rate button handler reads
 * numRate and the editor text to validate them before sending. On a "success" state the page pops
 * itself off the navigation stack; otherwise it shows an error and stays open.
 */
using CydeLor.Helpers;
using CydeLor.Internet;
using CydeLor.Models;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CydeLor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RateAppPage : ContentPage
    {
        protected RestClient _restClient;
        /// <summary>
        /// Selected star count. It stays 0 until a star is tapped, and 0 blocks submission.
        /// </summary>
        public int numRate;
        /// <summary>
        /// Sent unchanged with the rating. The value "0" keeps the default title; any other value
        /// switches to the delivery-opinion title.
        /// </summary>
        string order_id;

        public RateAppPage(string order_id)
        {
            _restClient = new RestClient();
            InitializeComponent();
            // Layout direction follows the app-wide RTL flag, so the stars and text mirror for
            // right-to-left languages.
            this.FlowDirection = App.RTL ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            this.order_id = order_id;
            imgRate1.Clicked += ImgRate1_Clicked;
            imgRate2.Clicked += ImgRate2_Clicked;
            imgRate3.Clicked += ImgRate3_Clicked;
            imgRate4.Clicked += ImgRate4_Clicked;
            imgRate5.Clicked += ImgRate5_Clicked;
            btnRate.Clicked += BtnRate_ClickedAsync;
            if (!order_id.Equals("0"))
            {
                lTitle.Text = AppResources.your_opinion_delivery;
            }
        }

        private async void BtnRate_ClickedAsync(object sender, EventArgs e)
        {
            // The progress frame appears at once, and each branch below hides it again, so a
            // validation failure does not leave it showing.
            FramProgress.IsVisible = true;
            // The comment is checked before the rating, so when both are missing only the comment
            // prompt appears.
            if (string.IsNullOrWhiteSpace(edText.Text))
            {
                lbError.Text = AppResources.your_comment;
                FramProgress.IsVisible = false;
            }
            else if (numRate == 0)
            {
                lbError.Text = "ادخل بيانت   بشكل صحيح";
                FramProgress.IsVisible = false;
            }
            else
            {
                var login = await _restClient.PostAsync<LoginModel>(App.API_url + "/rateApp.php", new
                {

                    user_id = Preferences.Get("id", ""),
                    order_id = this.order_id,
                    rate = this.numRate,
                    comment = edText.Text,
                }, false);
                FramProgress.IsVisible = false;

                // Only the state field of the response is used here. Any value other than exactly
                // "success" keeps the page open with the error text.
                if (!login.state.Equals("success"))
                {
                    lbError.Text = "ادخل بيانت   بشكل صحيح";
                }
                else
                {
                    await Navigation.PopAsync();
                }
            }
        }

        /// <summary>
        /// Every star handler sets all five images, not just its own. For example, tapping star two
        /// after star four resets stars three to five, so the images always match numRate.
        /// </summary>
        private void ImgRate1_Clicked(object sender, EventArgs e)
        {
            numRate = 1;
            imgRate1.Source = ImageSource.FromFile("star_active.png");
            imgRate2.Source = ImageSource.FromFile("star.png");
            imgRate3.Source = ImageSource.FromFile("star.png");
            imgRate4.Source = ImageSource.FromFile("star.png");
            imgRate5.Source = ImageSource.FromFile("star.png");
        }

        private void ImgRate2_Clicked(object sender, EventArgs e)
        {
            numRate = 2;
            imgRate1.Source = ImageSource.FromFile("star_active.png");
            imgRate2.Source = ImageSource.FromFile("star_active.png");
            imgRate3.Source = ImageSource.FromFile("star.png");
            imgRate4.Source = ImageSource.FromFile("star.png");
            imgRate5.Source = ImageSource.FromFile("star.png");
        }

        private void ImgRate3_Clicked(object sender, EventArgs e)
        {
            numRate = 3;
            imgRate1.Source = ImageSource.FromFile("star_active.png");
            imgRate2.Source = ImageSource.FromFile("star_active.png");
            imgRate3.Source = ImageSource.FromFile("star_active.png");
            imgRate4.Source = ImageSource.FromFile("star.png");
            imgRate5.Source = ImageSource.FromFile("star.png");
        }

        private void ImgRate4_Clicked(object sender, EventArgs e)
        {
            numRate = 4;
            imgRate1.Source = ImageSource.FromFile("star_active.png");
            imgRate2.Source = ImageSource.FromFile("star_active.png");
            imgRate3.Source = ImageSource.FromFile("star_active.png");
            imgRate4.Source = ImageSource.FromFile("star_active.png");
            imgRate5.Source = ImageSource.FromFile("star.png");
        }

        private void ImgRate5_Clicked(object sender, EventArgs e)
        {
            numRate = 5;
            imgRate1.Source = ImageSource.FromFile("star_active.png");
            imgRate2.Source = ImageSource.FromFile("star_active.png");
            imgRate3.Source = ImageSource.FromFile("star_active.png");
            imgRate4.Source = ImageSource.FromFile("star_active.png");
            imgRate5.Source = ImageSource.FromFile("star_active.png");
        }
    }
}
