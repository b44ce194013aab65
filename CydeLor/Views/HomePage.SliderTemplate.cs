using Plugin.FirebasePushNotification;
using CydeLor.Helpers;
using CydeLor.Models;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CydeLor.Views
{
    public partial class HomePage : ContentPage
    {
        private DataTemplate CreateSliderItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var itemLayout = new RelativeLayout();

                var background = new Image
                {
                    Aspect = Aspect.Fill,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Source = ImageSource.FromFile("slider_bg.png"),
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                RelativeLayout.SetHeightConstraint(background, Constraint.RelativeToParent(parent => parent.Height * 1d));
                RelativeLayout.SetWidthConstraint(background, Constraint.RelativeToParent(parent => parent.Width * 1d));
                ((ICollection<View>)itemLayout.Children).Add(background);

                var imageStack = new StackLayout
                {
                    Margin = new Thickness(10d),
                    Padding = new Thickness(25d),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Vertical,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                RelativeLayout.SetWidthConstraint(imageStack, Constraint.RelativeToParent(parent => parent.Width * 1d));

                var slideImage = new Image
                {
                    Margin = new Thickness(0d, 45d, 0d, 0d),
                    HeightRequest = 100d,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                slideImage.SetBinding(Image.SourceProperty, new Binding("image"));
                imageStack.Children.Add(slideImage);
                ((ICollection<View>)itemLayout.Children).Add(imageStack);

                var sponsorImage = new Image
                {
                    Margin = new Thickness(0d, 10d, 0d, 0d),
                    HeightRequest = 70d,
                    WidthRequest = 70d
                };
                RelativeLayout.SetXConstraint(sponsorImage, Constraint.RelativeToParent(parent => parent.Width * 0.41));
                sponsorImage.SetBinding(Image.SourceProperty, new Binding("sponsorPackageImage"));
                ((ICollection<View>)itemLayout.Children).Add(sponsorImage);

                return itemLayout;
            });
        }
    }
}
