/*
 * Builds HomePage's visual tree in code: a background image sits behind a scroll view whose
 * relative layout stacks the event header, a carousel, two rows of three tiles and social icons. A
 * dimmed progress overlay is added last, so it draws over that content. Helpers make the tiles and
 * icons and read app resources. Each named element is registered in the page's name scope and
 * stored in a field, so InitializeComponent must run before anything uses those fields.
 */
using CydeLor.Helpers;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace CydeLor.Views
{
    public partial class HomePage : ContentPage
    {
        private ContentPage contentPage;
        private Label lEventName;
        private Label lAddress;
        private CarouselView MainCarouselView;
        private Frame fAgenda;
        private Frame fSpeaker;
        private Frame fOffers;
        private Frame fExhibitor;
        private Frame fMyBadge;
        private Frame fMap;
        private Image lFacebook;
        private Image lLinkedIn;
        private Image lInstagram;
        private Image lYouTube;
        private Image lTicktok;
        private Frame FramProgress;
        private Label lDataRespode;

        /// <summary>
        /// The map tile uses a 10 top margin and a 52 icon height, against 20 and 42 for the
        /// others, so every icon block still takes 62 units. The FlowDirection set here is replaced
        /// by the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            var backgroundImage = new Image
            {
                Aspect = Aspect.AspectFill,
                Source = "back.JPG"
            };
            RelativeLayout.SetHeightConstraint(backgroundImage, Constraint.RelativeToParent(parent => parent.Height));
            RelativeLayout.SetWidthConstraint(backgroundImage, Constraint.RelativeToParent(parent => parent.Width));

            var logo = new Image
            {
                Margin = new Thickness(0, 25, 0, 0),
                HorizontalOptions = LayoutOptions.Start,
                IsVisible = false,
                Source = "logo.png",
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 60
            };

            var eventNameLabel = new Label
            {
                Margin = new Thickness(0, 20, 0, 0),
                FontFamily = "tajawal_bold",
                FontSize = 18,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = (Color)FindResource("PrimaryTextColor"),
                VerticalOptions = LayoutOptions.Center
            };

            var addressLabel = new Label
            {
                Margin = new Thickness(0, 5, 0, 0),
                FontFamily = "tajawal_bold",
                FontSize = 14,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = (Color)FindResource("PrimaryTextColor"),
                VerticalOptions = LayoutOptions.Center
            };

            var carouselView = new CarouselView
            {
                HeightRequest = 230
            };

            var agendaFrame = CreateTile("calendar.png", "agenda", new Thickness(0, 20, 0, 0), 42);
            var speakerFrame = CreateTile("speaker.png", "speakers", new Thickness(0, 20, 0, 0), 42);
            var offersFrame = CreateTile("sponser.png", "offers", new Thickness(0, 20, 0, 0), 42);
            var exhibitorFrame = CreateTile("exhibitor.png", "gallery", new Thickness(0, 20, 0, 0), 42);
            var myBadgeFrame = CreateTile("badge.png", "my_badge", new Thickness(0, 20, 0, 0), 42);
            var mapFrame = CreateTile("navigation.png", "exhibition_map", new Thickness(0, 10, 0, 0), 52);

            var firstTileRow = new StackLayout
            {
                Margin = new Thickness(0, 10, 0, 0),
                HorizontalOptions = LayoutOptions.Center,
                Orientation = StackOrientation.Horizontal,
                Children = { agendaFrame, speakerFrame, offersFrame }
            };

            var secondTileRow = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                Orientation = StackOrientation.Horizontal,
                Children = { exhibitorFrame, myBadgeFrame, mapFrame }
            };

            var followUsLabel = new Label
            {
                Margin = new Thickness(0, 20, 0, 0),
                FontFamily = "tajawal_bold",
                FontSize = 18,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Text = "Follow us",
                TextColor = new Color(0.10196078568696976, 0.10196078568696976, 0.10196078568696976, 1.0)
            };

            var facebookImage = CreateSocialIcon("facebook_.png");
            var linkedInImage = CreateSocialIcon("linkedin.png");
            var instagramImage = CreateSocialIcon("instagram.png");
            var youTubeImage = CreateSocialIcon("youtube.png");
            var tiktokImage = CreateSocialIcon("tik.png");

            var socialRow = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Orientation = StackOrientation.Horizontal,
                Children = { facebookImage, linkedInImage, instagramImage, youTubeImage, tiktokImage }
            };

            var mainStack = new StackLayout
            {
                Padding = new Thickness(20),
                Orientation = StackOrientation.Vertical,
                Children =
                {
                    logo,
                    eventNameLabel,
                    addressLabel,
                    carouselView,
                    firstTileRow,
                    secondTileRow,
                    followUsLabel,
                    socialRow
                }
            };
            RelativeLayout.SetWidthConstraint(mainStack, Constraint.RelativeToParent(parent => parent.Width));

            var progressIndicator = new ActivityIndicator
            {
                IsRunning = true
            };

            var pleaseWaitLabel = new Label
            {
                FontFamily = "tajawal_bold",
                FontSize = 16,
                Text = Translate("please_wait"),
                TextColor = Color.White
            };

            var progressStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Children = { progressIndicator, pleaseWaitLabel }
            };

            var progressFrame = new Frame
            {
                BackgroundColor = Color.Black,
                IsVisible = false,
                Opacity = 0.5,
                Content = progressStack
            };
            RelativeLayout.SetHeightConstraint(progressFrame, Constraint.RelativeToParent(parent => parent.Height));
            RelativeLayout.SetWidthConstraint(progressFrame, Constraint.RelativeToParent(parent => parent.Width));

            var contentLayout = new RelativeLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            ((ICollection<View>)contentLayout.Children).Add(mainStack);
            ((ICollection<View>)contentLayout.Children).Add(progressFrame);

            var scrollView = new ScrollView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = contentLayout
            };
            RelativeLayout.SetHeightConstraint(scrollView, Constraint.RelativeToParent(parent => parent.Height));
            RelativeLayout.SetWidthConstraint(scrollView, Constraint.RelativeToParent(parent => parent.Width));

            var rootLayout = new RelativeLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            ((ICollection<View>)rootLayout.Children).Add(backgroundImage);
            ((ICollection<View>)rootLayout.Children).Add(scrollView);

            carouselView.ItemTemplate = CreateSliderItemTemplate();

            var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            RegisterElement(nameScope, "contentPage", this);
            RegisterElement(nameScope, "lEventName", eventNameLabel);
            RegisterElement(nameScope, "lAddress", addressLabel);
            RegisterElement(nameScope, "MainCarouselView", carouselView);
            RegisterElement(nameScope, "fAgenda", agendaFrame);
            RegisterElement(nameScope, "fSpeaker", speakerFrame);
            RegisterElement(nameScope, "fOffers", offersFrame);
            RegisterElement(nameScope, "fExhibitor", exhibitorFrame);
            RegisterElement(nameScope, "fMyBadge", myBadgeFrame);
            RegisterElement(nameScope, "fMap", mapFrame);
            RegisterElement(nameScope, "lFacebook", facebookImage);
            RegisterElement(nameScope, "lLinkedIn", linkedInImage);
            RegisterElement(nameScope, "lInstagram", instagramImage);
            RegisterElement(nameScope, "lYouTube", youTubeImage);
            RegisterElement(nameScope, "lTicktok", tiktokImage);
            RegisterElement(nameScope, "FramProgress", progressFrame);
            RegisterElement(nameScope, "lDataRespode", pleaseWaitLabel);

            contentPage = this;
            lEventName = eventNameLabel;
            lAddress = addressLabel;
            MainCarouselView = carouselView;
            fAgenda = agendaFrame;
            fSpeaker = speakerFrame;
            fOffers = offersFrame;
            fExhibitor = exhibitorFrame;
            fMyBadge = myBadgeFrame;
            fMap = mapFrame;
            lFacebook = facebookImage;
            lLinkedIn = linkedInImage;
            lInstagram = instagramImage;
            lYouTube = youTubeImage;
            lTicktok = tiktokImage;
            FramProgress = progressFrame;
            lDataRespode = pleaseWaitLabel;

            Title = "";
            BackgroundColor = Color.White;
            FlowDirection = FlowDirection.RightToLeft;
            IconImageSource = "home.png";
            Content = rootLayout;
        }

        private static Frame CreateTile(string iconSource, string textKey, Thickness iconMargin, double iconHeight)
        {
            var icon = new Image
            {
                Margin = iconMargin,
                HeightRequest = iconHeight,
                Source = iconSource,
                WidthRequest = 42
            };

            var label = new Label
            {
                Padding = new Thickness(3),
                BackgroundColor = (Color)FindResource("PrimaryColor"),
                FontFamily = "tajawal_regular",
                FontSize = 16,
                HorizontalOptions = LayoutOptions.Fill,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = Translate(textKey),
                TextColor = (Color)FindResource("PrimaryTextColor"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };

            return new Frame
            {
                Margin = new Thickness(3),
                Padding = new Thickness(0),
                BackgroundColor = (Color)FindResource("PrimaryColorDark"),
                CornerRadius = 10f,
                WidthRequest = 100,
                Content = new StackLayout
                {
                    Children = { icon, label }
                }
            };
        }

        private static Image CreateSocialIcon(string iconSource)
        {
            return new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                Source = iconSource,
                WidthRequest = 40
            };
        }

        /// <summary>
        /// Callers cast the result to Color, so these keys must hold Color values.
        /// </summary>
        private static object FindResource(string key)
        {
            return Application.Current.Resources[key];
        }

        /// <summary>
        /// Resolves a key through TranslateExtension with no service provider.
        /// </summary>
        private static string Translate(string key)
        {
            return (string)new TranslateExtension { Text = key }.ProvideValue(null);
        }

        /// <summary>
        /// Keeps any StyleId already set and otherwise uses the registered name.
        /// </summary>
        private static void RegisterElement(INameScope nameScope, string name, Element element)
        {
            nameScope.RegisterName(name, element);
            if (element.StyleId == null)
            {
                element.StyleId = name;
            }
        }
    }
}
