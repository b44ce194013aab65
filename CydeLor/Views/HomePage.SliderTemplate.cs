/*
 * Supplies the carousel's item template. Each slide is a relative layout with a stretched
 * background, a padded stack holding an image bound to the item's image property, and a 70 by 70
 * image bound to sponsorPackageImage that is placed by an x constraint.
 */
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
            // The factory runs for each item the carousel realizes, so every slide gets its own
            // controls and takes its item as binding context.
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
                // Height and width both follow the slide layout, so the background fills the whole
                // slide.
                RelativeLayout.SetHeightConstraint(background, Constraint.RelativeToParent(parent => parent.Height));
                RelativeLayout.SetWidthConstraint(background, Constraint.RelativeToParent(parent => parent.Width));
                ((ICollection<View>)itemLayout.Children).Add(background);

                var imageStack = new StackLayout
                {
                    Margin = new Thickness(10),
                    Padding = new Thickness(25),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Vertical,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                // Only width is constrained; the height comes from content: a 10 margin, 25
                // padding, a 45 image margin and a 100 image, then 25 and 10 below, for 215 in the
                // 230-high carousel.
                RelativeLayout.SetWidthConstraint(imageStack, Constraint.RelativeToParent(parent => parent.Width));

                var slideImage = new Image
                {
                    Margin = new Thickness(0, 45, 0, 0),
                    HeightRequest = 100,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                slideImage.SetBinding(Image.SourceProperty, new Binding("image"));
                imageStack.Children.Add(slideImage);
                ((ICollection<View>)itemLayout.Children).Add(imageStack);

                var sponsorImage = new Image
                {
                    Margin = new Thickness(0, 10, 0, 0),
                    HeightRequest = 70,
                    WidthRequest = 70
                };
                // X is 41 percent of slide width: at 360 wide the 70-unit image spans 147.6 to
                // 217.6, so it is centred near the middle.
                RelativeLayout.SetXConstraint(sponsorImage, Constraint.RelativeToParent(parent => parent.Width * 0.41));
                sponsorImage.SetBinding(Image.SourceProperty, new Binding("sponsorPackageImage"));
                ((ICollection<View>)itemLayout.Children).Add(sponsorImage);

                return itemLayout;
            });
        }
    }
}
